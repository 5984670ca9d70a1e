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
        public cej(FilestreamEntryPointer* data) { pointer = (IntPtr)data; }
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
    internal struct SqlVariantField { public long word; }
    internal struct XmlField { public long word; }
    internal struct UdtField { public long word; }
    internal struct VarCharField { public long word; }
    internal struct VarBinaryField { public long word; }
    internal struct UniqueIdentifierField { public long word; }
    internal struct TinyIntField { public long word; }
    internal struct TimestampField { public long word; }
    internal struct TimeField { public long word; }
    internal struct TextField { public long word; }
    internal struct SmallMoneyField { public long word; }
    internal struct SmallIntField { public long word; }
    internal struct SmallDateTimeField { public long word; }
    internal struct RealField { public long word; }
    internal struct NVarCharField { public long word; }
    internal struct NumericField { public long word; }
    internal struct NTextField { public long word; }
}

namespace SelsaRen.EngineCore.detail
{
    internal struct cfk { public long word; }
    internal struct cfl { public long word; }
}

internal struct FilestreamEntryPointer { public long word; }
internal struct ByteBufferPointer { public long word; }
internal struct CoreLoggerHandle { public long word; }
internal struct FieldFactoryWorkerHandle { public long word; }

internal partial class Module1
{
    /// <summary>The engine instance, made on first request by CreateEngineInstance.</summary>
    internal unsafe static SelsaRen.EngineCore.EngineImpl* s_engineInstance;

    /// <summary>Set once the engine has been shut down.</summary>
    internal static bool s_engineShutDown;

    /// <summary>Allocates native memory; ulong.MaxValue, the overflow marker, fails.</summary>
    internal unsafe static void* AllocateMemory(ulong size)
    {
        if (size > (ulong)long.MaxValue)
        {
            throw new OutOfMemoryException();
        }
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    /// <summary>Frees memory that AllocateMemory allocated.</summary>
    internal unsafe static void FreeMemory(void* ptr)
    {
        Marshal.FreeHGlobal((IntPtr)ptr);
    }

    /// <summary>Destroys a function holder: it holds no function afterwards.</summary>
    internal unsafe static void DestroyFunction(boost.brq* a)
    {
        *(long*)a = 0L;
    }

    /// <summary>Copies the function held by f into a.</summary>
    internal unsafe static void AssignFunction(boost.brq* a, boost.brq* f)
    {
        *(long*)a = *(long*)f;
    }

    internal unsafe static void AssignErrorInfoContainer(boost.exception_detail.bsq* a, boost.exception_detail.error_info_container* x)
    {
        *(boost.exception_detail.error_info_container**)a = x;
    }

    /// <summary>Assigns count elements of right, from pos on, to a; the sequences are opaque, so the whole value is copied.</summary>
    internal unsafe static std.cl* AssignSequenceRange(std.cl* a, std.cl* right, ulong pos, ulong count)
    {
        *(long*)a = *(long*)right;
        return a;
    }

    internal unsafe static std.bx* AssignBxRange(std.bx* a, std.bx* right, ulong pos, ulong count)
    {
        *(long*)a = *(long*)right;
        return a;
    }

    /// <summary>Copies one cipher state into another.</summary>
    internal unsafe static void AssignBquState(CryptoPP.bqu* a, CryptoPP.bqu* b)
    {
        *a = *b;
    }

    internal unsafe static void AssignBqsState(CryptoPP.bqs* a, CryptoPP.bqs* b)
    {
        *a = *b;
    }

    /// <summary>The allocators' element-count checks; counts too large for memory are failed by AllocateMemory.</summary>
    internal static void CheckUlongArrayCount(ulong n)
    {
    }

    internal static void CheckUintArrayCount(ulong n)
    {
    }

    /// <summary>Resizes a buffer, keeping the bytes that fit.</summary>
    internal unsafe static void ReallocateBinaryData(SelsaRen.Common.BinaryData* a, ulong size)
    {
        a->data = (byte*)Marshal.ReAllocHGlobal((IntPtr)a->data, (IntPtr)(long)Math.Max(size, 1uL));
        a->size = size;
    }

    /// <summary>Makes a a copy of the buffer b.</summary>
    internal unsafe static void AssignBinaryData(SelsaRen.Common.BinaryData* a, SelsaRen.Common.BinaryData* b)
    {
        if (a == b)
        {
            return;
        }
        ReallocateBinaryData(a, b->size);
        Buffer.MemoryCopy(b->data, a->data, (long)a->size, (long)b->size);
    }

    internal static SelsaRen.Log.Lsn ToManagedLsn(SelsaRen.EngineCore.LSN lsn)
    {
        return new SelsaRen.Log.Lsn(lsn.file, lsn.offset, lsn.slot);
    }

    internal unsafe static ulong GetSqlVariantLength(SelsaRen.EngineCore.SqlVariant* value)
    {
        return value->length;
    }

    internal unsafe static ulong GetClrSqlTypeLength(SelsaRen.EngineCore.ClrSqlType* value)
    {
        return value->length;
    }

    /// <summary>Creates the engine instance.</summary>
    internal unsafe static void CreateEngineInstance()
    {
        var engine = (SelsaRen.EngineCore.EngineImpl*)AllocateMemory((ulong)sizeof(SelsaRen.EngineCore.EngineImpl));
        engine->jobs = 0;
        s_engineInstance = engine;
        s_engineShutDown = false;
    }

    /// <summary>Releases the engine instance.</summary>
    internal unsafe static void DestroyEngineInstance(SelsaRen.EngineCore.EngineImpl* engine)
    {
        if (engine != null)
        {
            FreeMemory(engine);
        }
    }
}
