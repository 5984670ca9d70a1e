/*
 * Collects recipients and attachment paths, then hands them to MAPISendMail so the default mail
 * client opens the message for the user to edit and send. SendMailPopup copies each list into a
 * block of unmanaged memory laid out as the native structures, points the message at those blocks,
 * and frees them in finally whatever MAPISendMail returns. The private classes mirror Simple
 * MAPI's message, recipient and file descriptors field by field, so their field order must not
 * change.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SelsaRen.Common.Win32.Mapi2
{
    /// <summary>Sends a mail through Simple MAPI: MAPISendMail with the mail client's own window.</summary>
    public class Mapi2
    {
        private const int MAPI_LOGON_UI = 0x01;
        private const int MAPI_DIALOG = 0x08;
        private const int MAPI_TO = 1;

        private readonly List<string> m_recipients = new List<string>();
        private readonly List<string> m_attachments = new List<string>();

        public void AddRecipientTo(string address)
        {
            m_recipients.Add(address);
        }

        public void AddAttachment(string path)
        {
            m_attachments.Add(path);
        }

        /// <summary>Opens the mail in the mail client; returns MAPI's code (0 sent, 1 cancelled by the user).</summary>
        public int SendMailPopup(string subject, string body, IWin32Window owner)
        {
            // Every recipient goes in the To line, its address prefixed with SMTP: as MAPI's
            // address type.
            var recipients = m_recipients.ConvertAll(address => new MapiRecipDesc { recipClass = MAPI_TO, name = address, address = "SMTP:" + address });
            // Position -1 keeps the attachment out of the body text; the file's name alone is
            // shown as the attachment name.
            var files = m_attachments.ConvertAll(path => new MapiFileDesc { position = -1, path = path, name = System.IO.Path.GetFileName(path) });
            var message = new MapiMessage
            {
                subject = subject,
                noteText = body,
                recipCount = recipients.Count,
                recips = ToArray(recipients),
                fileCount = files.Count,
                files = ToArray(files)
            };
            try
            {
                // MAPI_LOGON_UI lets the client ask for a logon and MAPI_DIALOG shows the message
                // instead of sending it silently; with no owner the window has no parent.
                return MAPISendMail(IntPtr.Zero, owner == null ? IntPtr.Zero : owner.Handle, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                Release<MapiRecipDesc>(message.recips, recipients.Count);
                Release<MapiFileDesc>(message.files, files.Count);
            }
        }

        private static IntPtr ToArray<T>(List<T> items)
        {
            int size = Marshal.SizeOf(typeof(T));
            // At least one byte is allocated, so an empty list still yields a block that Release
            // can free.
            IntPtr block = Marshal.AllocHGlobal(Math.Max(1, size * items.Count));
            for (int i = 0; i < items.Count; i++)
            {
                // Each element lies size bytes after the one before; StructureToPtr allocates
                // unmanaged copies of the strings, which DestroyStructure frees.
                Marshal.StructureToPtr(items[i], (IntPtr)((long)block + i * size), false);
            }
            return block;
        }

        private static void Release<T>(IntPtr block, int count)
        {
            int size = Marshal.SizeOf(typeof(T));
            for (int i = 0; i < count; i++)
            {
                // Walks the same offsets as ToArray, freeing each element's strings before the
                // block itself.
                Marshal.DestroyStructure((IntPtr)((long)block + i * size), typeof(T));
            }
            Marshal.FreeHGlobal(block);
        }

        [DllImport("mapi32.dll", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr uiParam, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
