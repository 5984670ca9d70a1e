// Stand-in for the native half of the core engine (the C++ part of the mixed assembly that
// SelsaRen.LogCore/Module1.cs bridges to). The boost, std, Crypto++ and engine structures are opaque
// blocks of native memory here, and the native functions that Module1 calls do the plain work
// their callers expect on those blocks: copy, assign, allocate, free and convert.
using System;
using System.Runtime.InteropServices;

namespace boost
{
    internal struct bow { public long word; }
    internal struct brd { public long word; }
    internal struct bre { public long word; }
    internal struct brf { public long word; }
    internal struct brq { public long word; }
}

namespace boost.detail.function
{
    internal struct bud { public long word; }
}

namespace boost.exception_detail
{
    internal struct bsq { public long word; }
    internal struct error_info_container { public long word; }
}

namespace std
{
    internal struct awk { public long word; }
    internal struct bau { public long word; }
    internal struct baw { public long word; }
    internal struct bdl { public long word; }
    internal struct brr { public long word; }
    internal struct bty { public long word; }
    internal struct bub { public long word; }
    internal struct bw { public long word; }
    internal struct bx { public long word; }
    internal struct cec { public long word; }
    internal struct ced { public long word; }
    internal struct cee { public long word; }
    internal struct cef { public long word; }
    internal struct cfo { public long word; }
    internal struct cfr { public long word; }
    internal struct cgy { public long word; }
    internal struct cgz { public long word; }
    internal struct cl { public long word; }
    internal struct hj { public long word; }
    internal struct hn { public long word; }
    internal struct jm { public long word; }
}

namespace CryptoPP
{
    internal enum ByteOrder { LITTLE_ENDIAN_ORDER, BIG_ENDIAN_ORDER }

    internal struct Algorithm { public long word; }
    internal struct Clonable { public long word; }
    internal struct HashTransformation { public long word; }
    internal struct bqa { public long word; }
    internal struct bqb { public long word; }
    internal struct bqc { public long word; }
    internal struct bqd { public long word; }
    internal struct bqe { public long word; }
    internal struct bqf { public long word; }
    internal struct bqg { public long word; }
    internal struct bqh { public long word; }
    internal struct bqi { public long word; }
    internal struct bqj { public long word; }
    internal struct bqk { public long word; }
    internal struct bql { public long word; }
    internal struct bqm { public long word; }
    internal struct bqn { public long word; }
    internal struct bqo { public long word; }
    internal struct bqp { public long word; }
    internal struct bqq { public long word; }
    internal struct bqs { public long word; }
    internal struct bqu { public long word; }
    internal struct bun { public long word; }
    internal struct buo { public long word; }
}

namespace SelsaRen.Common
{
    /// <summary>The native logging levels; their values are those of SelsaRen.Log.LogMessageLevel.</summary>
    internal enum _LoggingLevel { None, Critical, Failure, Error, Warning, Information, Debug }

    /// <summary>A native byte buffer: its data pointer and its size.</summary>
    internal unsafe struct BinaryData
    {
        public byte* data;
        public ulong size;
    }

    internal struct LogAppender { public long word; }
    internal struct Logger { public long word; }
    internal struct qb { public long word; }

    /// <summary>Managed handles around native data pointers.</summary>
    internal unsafe struct ceg
    {
        public readonly IntPtr pointer;
        public ceg(BinaryData* data) { pointer = (IntPtr)data; }
        public ceg(std.brr* data) { pointer = (IntPtr)data; }
    }

    internal unsafe struct cei
    {
        public readonly IntPtr pointer;
        public cei(std.bau* data) { pointer = (IntPtr)data; }
    }

    internal unsafe struct cej
    {
        public readonly IntPtr pointer;
        public cej(NativeBlock09* data) { pointer = (IntPtr)data; }
    }
}

namespace SelsaRen.EngineCore
{
    internal enum DatabaseFieldType
    {
        NText, NVarChar, Numeric, Real, SmallDateTime, SmallInt, SmallMoney, SqlVariant, Text, Time,
        Timestamp, TinyInt, Udt, UniqueIdentifier, VarBinary, VarChar, Xml
    }

    /// <summary>The native job kinds; their values are those of SelsaRen.Log.EngineJob.</summary>
    internal enum EngineJob { None, ReadBackup, Restore, Remove }

    /// <summary>A log sequence number as the native engine stores it.</summary>
    internal struct LSN
    {
        public uint file;
        public uint offset;
        public ushort slot;
    }

    /// <summary>The engine instance: the number of jobs it has run.</summary>
    internal struct EngineImpl { public long jobs; }

    /// <summary>A variable-length value: its length first, then its bytes.</summary>
    internal struct SqlVariant { public ulong length; }
    internal struct ClrSqlType { public ulong length; }

    internal struct BackupFile { public long word; }
    internal struct Column { public long word; }
    internal struct DatabaseField { public long word; }
    internal struct FilestreamEntry { public long word; }
    internal struct FilestreamField { public long word; }
    internal struct LoggingMessageDelegateLogAppender { public long word; }
    internal struct MiddlewareUserInterface { public long word; }
    internal struct Time { public byte scale; }
    internal struct UserInterface { public long word; }
    internal struct XmlData { public long word; }
    internal struct textptr { public long word; }
    internal struct cjo { public long word; }
    internal struct cjp { public long word; }
    internal struct cjq { public long word; }
    internal struct cjr { public long word; }
    internal struct cjs { public long word; }
    internal struct cjt { public long word; }
    internal struct cju { public long word; }
    internal struct cjv { public long word; }
    internal struct cjw { public long word; }
    internal struct cjx { public long word; }
    internal struct cjy { public long word; }
    internal struct cjz { public long word; }
    internal struct cka { public long word; }
    internal struct ckb { public long word; }
    internal struct ckc { public long word; }
    internal struct ckd { public long word; }
    internal struct cke { public long word; }
}

namespace SelsaRen.EngineCore.detail
{
    internal struct cfk { public long word; }
    internal struct cfl { public long word; }
}

internal struct NativeBlock09 { public long word; }
internal struct NativeBlock62 { public long word; }
internal struct cil { public long word; }
internal struct ckv { public long word; }

internal partial class Module1
{
    /// <summary>The engine instance, made on first request by wlb.</summary>
    internal unsafe static SelsaRen.EngineCore.EngineImpl* kmu;

    /// <summary>Set once the engine has been shut down.</summary>
    internal static bool kmt;

    /// <summary>Allocates native memory; ulong.MaxValue, the overflow marker, fails.</summary>
    internal unsafe static void* abwm(ulong size)
    {
        if (size > (ulong)long.MaxValue)
        {
            throw new OutOfMemoryException();
        }
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    /// <summary>Frees memory that abwm allocated.</summary>
    internal unsafe static void abvd(void* ptr)
    {
        Marshal.FreeHGlobal((IntPtr)ptr);
    }

    /// <summary>Destroys a function holder: it holds no function afterwards.</summary>
    internal unsafe static void vwa(boost.brq* a)
    {
        *(long*)a = 0L;
    }

    /// <summary>Copies the function held by f into a.</summary>
    internal unsafe static void vwm(boost.brq* a, boost.brq* f)
    {
        *(long*)a = *(long*)f;
    }

    internal unsafe static void vwg(boost.exception_detail.bsq* a, boost.exception_detail.error_info_container* x)
    {
        *(boost.exception_detail.error_info_container**)a = x;
    }

    /// <summary>Assigns count elements of right, from pos on, to a; the sequences are opaque, so the whole value is copied.</summary>
    internal unsafe static std.cl* vtb(std.cl* a, std.cl* right, ulong pos, ulong count)
    {
        *(long*)a = *(long*)right;
        return a;
    }

    internal unsafe static std.bx* rrh(std.bx* a, std.bx* right, ulong pos, ulong count)
    {
        *(long*)a = *(long*)right;
        return a;
    }

    /// <summary>Copies one cipher state into another.</summary>
    internal unsafe static void vvf(CryptoPP.bqu* a, CryptoPP.bqu* b)
    {
        *a = *b;
    }

    internal unsafe static void vvh(CryptoPP.bqs* a, CryptoPP.bqs* b)
    {
        *a = *b;
    }

    /// <summary>The allocators' element-count checks; counts too large for memory are failed by abwm.</summary>
    internal static void vwo(ulong n)
    {
    }

    internal static void vwp(ulong n)
    {
    }

    /// <summary>Resizes a buffer, keeping the bytes that fit.</summary>
    internal unsafe static void wdq(SelsaRen.Common.BinaryData* a, ulong size)
    {
        a->data = (byte*)Marshal.ReAllocHGlobal((IntPtr)a->data, (IntPtr)(long)Math.Max(size, 1uL));
        a->size = size;
    }

    /// <summary>Makes a a copy of the buffer b.</summary>
    internal unsafe static void tsi(SelsaRen.Common.BinaryData* a, SelsaRen.Common.BinaryData* b)
    {
        if (a == b)
        {
            return;
        }
        wdq(a, b->size);
        Buffer.MemoryCopy(b->data, a->data, (long)a->size, (long)b->size);
    }

    internal static SelsaRen.Log.Lsn sfz(SelsaRen.EngineCore.LSN lsn)
    {
        return new SelsaRen.Log.Lsn(lsn.file, lsn.offset, lsn.slot);
    }

    internal unsafe static ulong acbb(SelsaRen.EngineCore.SqlVariant* value)
    {
        return value->length;
    }

    internal unsafe static ulong acba(SelsaRen.EngineCore.ClrSqlType* value)
    {
        return value->length;
    }

    /// <summary>Creates the engine instance.</summary>
    internal unsafe static void wlb()
    {
        var engine = (SelsaRen.EngineCore.EngineImpl*)abwm((ulong)sizeof(SelsaRen.EngineCore.EngineImpl));
        engine->jobs = 0;
        kmu = engine;
        kmt = false;
    }

    /// <summary>Releases the engine instance.</summary>
    internal unsafe static void wln(SelsaRen.EngineCore.EngineImpl* engine)
    {
        if (engine != null)
        {
            abvd(engine);
        }
    }
}
