/*
 * Bridges native-layout structures to managed code. Most helpers read or write the first 8-byte
 * word of a struct through a pointer: as an object pointer, a function holder, a buffer or a
 * GCHandle. Assignment helpers reinterpret derived layouts as a shared base and delegate to common
 * Assign* routines, then return the target. Engine progress and log events are forwarded to static
 * managed objects, and the engine instance lives in s_engineInstance: created on first use and
 * torn down by ShutdownEngine. The remaining helpers return constant type codes and sizes per
 * field class, or wrap GC and Environment calls.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// These three return their argument unchanged; no memory is read or written.
	/// </summary>
	internal unsafe static boost.brd* PassThroughBrdPointer(boost.brd* a)
	{
		return a;
	}

	internal unsafe static boost.bre* PassThroughBrePointer(boost.bre* a)
	{
		return a;
	}

	internal unsafe static boost.brf* PassThroughBrfPointer(boost.brf* a)
	{
		return a;
	}

	/// <summary>
	/// Hands the holder to DestroyFunction; DestroyMessageAppenderFunction reaches the same call
	/// for the holder passed beside an appender.
	/// </summary>
	internal unsafe static void DestroyFunctionHolder(boost.brq* a)
	{
		Module1.DestroyFunction(a);
	}

	/// <summary>
	/// Zeroes the first 8 bytes of the target before AssignFunction copies f into it, so the
	/// assignment starts from an empty holder instead of whatever those bytes held. Both bow
	/// pointers are reinterpreted as brq, so the cast relies on bow beginning with that layout.
	/// AssignFunctionHolder runs the same two steps on brq directly.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static boost.bow* CopyAssignBowFunction(boost.bow* a, boost.bow* f)
	{
		*(long*)a = 0L;
		Module1.AssignFunction((boost.brq*)a, (boost.brq*)f);
		return a;
	}

	/// <summary>
	/// Reads the container pointer stored in the first word of the bsq without any null check, so a
	/// zero word yields null.
	/// </summary>
	internal unsafe static boost.exception_detail.error_info_container* GetErrorInfoContainer(boost.exception_detail.bsq* a)
	{
		return *(boost.exception_detail.error_info_container**)a;
	}

	/// <summary>
	/// Only the container pointer read from x's first word is passed on; what becomes of a's
	/// previous container is decided inside AssignErrorInfoContainer.
	/// </summary>
	internal unsafe static boost.exception_detail.bsq* AssignErrorInfo(boost.exception_detail.bsq* a, boost.exception_detail.bsq* x)
	{
		Module1.AssignErrorInfoContainer(a, *(boost.exception_detail.error_info_container**)x);
		return a;
	}

	/// <summary>
	/// Writes zero over the first word, so a following GetErrorInfoContainer returns null; nothing
	/// is freed here.
	/// </summary>
	internal unsafe static boost.exception_detail.bsq* ClearErrorInfo(boost.exception_detail.bsq* a)
	{
		*(long*)a = 0L;
		return a;
	}

	/// <summary>
	/// Both the copy and the assignment pass start 0 and ulong.MaxValue as the count to
	/// AssignSequenceRange, the widest range the call accepts, and return whatever it returns.
	/// </summary>
	internal unsafe static std.cl* CopyWholeSequence(std.cl* a, std.cl* _Right)
	{
		return Module1.AssignSequenceRange(a, _Right, 0uL, ulong.MaxValue);
	}

	internal unsafe static std.cl* AssignWholeSequence(std.cl* a, std.cl* _Right)
	{
		return Module1.AssignSequenceRange(a, _Right, 0uL, ulong.MaxValue);
	}

	/// <summary>
	/// The state assignments fall into two groups: bqc, bqg, bqa, bqd, bqb, bqe and bqf go through
	/// AssignBquState, while bqj, bqm, bqq, bqh, bqk, bqn, bqi, bql, bqo and bqp go through
	/// AssignBqsState. Each reinterprets both pointers as the base layout, so the cast relies on
	/// each type beginning with it, and each returns the target so assignments can be chained.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqc* AssignBqcState(CryptoPP.bqc* a, CryptoPP.bqc* A_0)
	{
		Module1.AssignBquState((CryptoPP.bqu*)a, (CryptoPP.bqu*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqg* AssignBqgState(CryptoPP.bqg* a, CryptoPP.bqg* A_0)
	{
		Module1.AssignBquState((CryptoPP.bqu*)a, (CryptoPP.bqu*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqj* AssignBqjState(CryptoPP.bqj* a, CryptoPP.bqj* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqm* AssignBqmState(CryptoPP.bqm* a, CryptoPP.bqm* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqq* AssignBqqState(CryptoPP.bqq* a, CryptoPP.bqq* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqa* AssignBqaState(CryptoPP.bqa* a, CryptoPP.bqa* A_0)
	{
		Module1.AssignBquState((CryptoPP.bqu*)a, (CryptoPP.bqu*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqd* AssignBqdState(CryptoPP.bqd* a, CryptoPP.bqd* A_0)
	{
		Module1.AssignBquState((CryptoPP.bqu*)a, (CryptoPP.bqu*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqh* AssignBqhState(CryptoPP.bqh* a, CryptoPP.bqh* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqk* AssignBqkState(CryptoPP.bqk* a, CryptoPP.bqk* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqn* AssignBqnState(CryptoPP.bqn* a, CryptoPP.bqn* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqb* AssignBqbState(CryptoPP.bqb* a, CryptoPP.bqb* A_0)
	{
		Module1.AssignBquState((CryptoPP.bqu*)a, (CryptoPP.bqu*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqe* AssignBqeState(CryptoPP.bqe* a, CryptoPP.bqe* A_0)
	{
		Module1.AssignBquState((CryptoPP.bqu*)a, (CryptoPP.bqu*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqi* AssignBqiState(CryptoPP.bqi* a, CryptoPP.bqi* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bql* AssignBqlState(CryptoPP.bql* a, CryptoPP.bql* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqo* AssignBqoState(CryptoPP.bqo* a, CryptoPP.bqo* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqf* AssignBqfState(CryptoPP.bqf* a, CryptoPP.bqf* A_0)
	{
		Module1.AssignBquState((CryptoPP.bqu*)a, (CryptoPP.bqu*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.bqp* AssignBqpState(CryptoPP.bqp* a, CryptoPP.bqp* A_0)
	{
		Module1.AssignBqsState((CryptoPP.bqs*)a, (CryptoPP.bqs*)A_0);
		return a;
	}

	/// <summary>
	/// These three assignments ignore the source and return the target untouched, so no state is
	/// copied; ReleaseHashTransformation likewise has an empty body.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.HashTransformation* PassThroughHashTransformation(CryptoPP.HashTransformation* a, CryptoPP.HashTransformation* A_0)
	{
		return a;
	}

	internal unsafe static void ReleaseHashTransformation(CryptoPP.HashTransformation* a)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.Algorithm* PassThroughAlgorithm(CryptoPP.Algorithm* a, CryptoPP.Algorithm* A_0)
	{
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static CryptoPP.Clonable* PassThroughClonable(CryptoPP.Clonable* a, CryptoPP.Clonable* A_0)
	{
		return a;
	}

	/// <summary>
	/// The order follows BitConverter.IsLittleEndian, so an x64 process gets LITTLE_ENDIAN_ORDER.
	/// </summary>
	internal static CryptoPP.ByteOrder GetNativeByteOrder()
	{
		return BitConverter.IsLittleEndian ? CryptoPP.ByteOrder.LITTLE_ENDIAN_ORDER : CryptoPP.ByteOrder.BIG_ENDIAN_ORDER;
	}

	/// <summary>
	/// Same zero-then-assign order as CopyAssignBowFunction; skipping the zeroing would let
	/// AssignFunction see the target's old first word.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static boost.brq* AssignFunctionHolder(boost.brq* a, boost.brq* f)
	{
		*(long*)a = 0L;
		Module1.AssignFunction(a, f);
		return a;
	}

	/// <summary>
	/// Clears bit 0 of the stored word before using it as a pointer; a stored word of 0x1001 gives
	/// 0x1000, and a word of 0 or 1 gives null.
	/// </summary>
	internal unsafe static boost.detail.function.bud* GetFunctionImplPointer(boost.brq* a)
	{
		return (boost.detail.function.bud*)(*(long*)a & -2L);
	}

	/// <summary>
	/// CheckUlongArrayCount runs first, even for n == 0. A count of zero then returns null with no
	/// allocation, and any other count asks AllocateMemory for 8 bytes per element, so n = 3
	/// requests 24 bytes. The allocator object a and the unnamed hint are not used.
	/// </summary>
	internal unsafe static ulong* AllocateUlongArray(CryptoPP.bun* a, ulong n, void* __unnamed001)
	{
		Module1.CheckUlongArrayCount(n);
		ulong* result;
		if (n == 0uL)
		{
			result = null;
		}
		else
		{
			ulong size;
			// ulong.MaxValue / 8 is the largest count whose byte size still fits in 64 bits; any
			// larger count asks for ulong.MaxValue bytes so the allocation fails instead of
			// wrapping to a small size.
			if (n <= ulong.MaxValue / 8uL)
			{
				size = n * 8uL;
			}
			else
			{
				size = ulong.MaxValue;
			}
			result = (ulong*)Module1.AllocateMemory(size);
		}
		return result;
	}

	/// <summary>
	/// Same pattern with 4-byte elements: CheckUintArrayCount first, null for zero, otherwise n * 4
	/// bytes, so n = 5 requests 20 bytes.
	/// </summary>
	internal unsafe static uint* AllocateUintArray(CryptoPP.buo* a, ulong n, void* __unnamed001)
	{
		Module1.CheckUintArrayCount(n);
		uint* result;
		if (n == 0uL)
		{
			result = null;
		}
		else
		{
			ulong size;
			// ulong.MaxValue / 4 is the largest count of 4-byte elements that cannot overflow; past
			// it the request becomes ulong.MaxValue so the allocation fails rather than wrapping.
			if (n <= ulong.MaxValue / 4uL)
			{
				size = n * 4uL;
			}
			else
			{
				size = ulong.MaxValue;
			}
			result = (uint*)Module1.AllocateMemory(size);
		}
		return result;
	}

	/// <summary>
	/// ReleaseUlongSlot, ReleaseAwk, ReleaseCgy, ReleaseCgz and ReleaseLogAppender have empty
	/// bodies, so calling them releases nothing.
	/// </summary>
	internal unsafe static void ReleaseUlongSlot(ulong* _Ptr)
	{
	}

	/// <summary>
	/// A null destination is skipped, and _Val is dereferenced only when _Ptr is non-null.
	/// </summary>
	internal unsafe static void CopyUlongValue(ulong* _Ptr, ulong* _Val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Val;
		}
	}

	internal unsafe static void ReleaseAwk(std.awk* a)
	{
	}

	/// <summary>
	/// These four accessors read the pointer stored in the first word of their container and return
	/// it without a null check; a zero word yields null.
	/// </summary>
	internal unsafe static SelsaRen.Common.qb* GetCommonQbFromCec(std.cec* a)
	{
		return *(SelsaRen.Common.qb**)a;
	}

	internal unsafe static SelsaRen.EngineCore.BackupFile* GetBackupFileFromCed(std.ced* a)
	{
		return *(SelsaRen.EngineCore.BackupFile**)a;
	}

	internal unsafe static SelsaRen.Common.qb* GetCommonQbFromCee(std.cee* a)
	{
		return *(SelsaRen.Common.qb**)a;
	}

	internal unsafe static SelsaRen.EngineCore.BackupFile* GetBackupFileFromCef(std.cef* a)
	{
		return *(SelsaRen.EngineCore.BackupFile**)a;
	}

	/// <summary>
	/// pszDest is never read. The result is 0 when 1 &lt;= cchDest &lt;= cchMax and -2147024809
	/// otherwise: with cchMax 100, a cchDest of 0 or 101 fails and 100 passes. CheckBufferExtent,
	/// CheckBufferRange and CheckBufferBounds apply the identical test.
	/// </summary>
	internal unsafe static int CheckBufferSpan(char* pszDest, ulong cchDest, ulong cchMax)
	{
		int result = 0;
		if (cchDest == 0uL || cchDest > cchMax)
		{
			result = -2147024809;
		}
		return result;
	}

	/// <summary>
	/// Both overloads wrap a raw pointer in a ceg value; the BinaryData and brr forms reach
	/// different ceg constructors.
	/// </summary>
	internal unsafe static SelsaRen.Common.ceg WrapBinaryData(SelsaRen.Common.BinaryData* ptr)
	{
		return new SelsaRen.Common.ceg(ptr);
	}

	internal unsafe static SelsaRen.Common.ceg WrapBrrData(std.brr* ptr)
	{
		return new SelsaRen.Common.ceg(ptr);
	}

	/// <summary>
	/// Both read the BinaryData pointer from the holder's first word, returning null when that word
	/// is zero.
	/// </summary>
	internal unsafe static SelsaRen.Common.BinaryData* GetBinaryDataFromBty(std.bty* a)
	{
		return *(SelsaRen.Common.BinaryData**)a;
	}

	internal unsafe static SelsaRen.Common.BinaryData* GetBinaryDataFromBrr(std.brr* a)
	{
		return *(SelsaRen.Common.BinaryData**)a;
	}

	internal unsafe static int CheckBufferExtent(char* pszDest, ulong cchDest, ulong cchMax)
	{
		int result = 0;
		if (cchDest == 0uL || cchDest > cchMax)
		{
			result = -2147024809;
		}
		return result;
	}

	/// <summary>
	/// The slot is cleared before FreeMemory runs, so the ByteBufferPointer never holds a freed
	/// address. An already null slot frees nothing, so a second call does not free the same buffer
	/// again.
	/// </summary>
	internal unsafe static void ReleaseByteBuffer(ByteBufferPointer* a, void* A_0)
	{
		byte* ptr = *(byte**)a;
		*(byte**)a = null;
		if (ptr != null)
		{
			Module1.FreeMemory(ptr);
		}
	}

	/// <summary>
	/// Stores _Ptr without freeing the buffer already held; release the old one through
	/// ReleaseByteBuffer first or it stays allocated.
	/// </summary>
	internal unsafe static ByteBufferPointer* SetByteBuffer(ByteBufferPointer* a, byte* _Ptr)
	{
		*(byte**)a = _Ptr;
		return a;
	}

	internal unsafe static byte** PassThroughBytePointer(byte** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Exchanges the two pointers in place. SwapBytePointerValues and SwapByteBufferPointers
	/// perform the same three-step exchange, the last one through the first word of each
	/// ByteBufferPointer.
	/// </summary>
	internal unsafe static void SwapBytePointers(byte** _Left, byte** _Right)
	{
		byte* ptr = *_Left;
		*_Left = *_Right;
		*_Right = ptr;
	}

	internal unsafe static void SwapBytePointerValues(byte** _Left, byte** _Right)
	{
		byte* ptr = *_Left;
		*_Left = *_Right;
		*_Right = ptr;
	}

	internal unsafe static std.jm* PassThroughJm(std.jm* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Both jm swaps leave their arguments unchanged.
	/// </summary>
	internal unsafe static void SwapJmEmpty(std.jm* _Left, std.jm* _Right)
	{
	}

	internal unsafe static void SwapJmNoOp(std.jm* _Left, std.jm* _Right)
	{
	}

	internal unsafe static void SwapByteBufferPointers(ByteBufferPointer* a, ByteBufferPointer* _Right)
	{
		byte* ptr = *(byte**)a;
		*(byte**)a = *(byte**)_Right;
		*(byte**)_Right = ptr;
	}

	/// <summary>
	/// Forwards the new size straight to ReallocateBinaryData.
	/// </summary>
	internal unsafe static void ResizeBinaryData(SelsaRen.Common.BinaryData* a, ulong size)
	{
		Module1.ReallocateBinaryData(a, size);
	}

	/// <summary>
	/// Returns 0 when both sides are null, -1 when only the left is null, 1 when only the right is
	/// null, and 2 when neither is. The value 2 lies outside -1..1, so callers can tell it apart
	/// from the three ordered outcomes.
	/// </summary>
	internal static int CompareNullability([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isLeftNull, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isRightNull)
	{
		int result;
		if (isLeftNull)
		{
			result = 0;
			if (!isRightNull)
			{
				// A null left side sorts before a non-null right side.
				result = -1;
			}
		}
		else
		{
			if (isRightNull)
			{
				result = 1;
			}
			else
			{
				result = 2;
			}
		}
		return result;
	}

	/// <summary>
	/// True when the first word is non-zero; HasBauValue applies the same test to a bau.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool HasFilestreamEntry(FilestreamEntryPointer* a)
	{
		return *(long*)a != 0L;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool HasBauValue(std.bau* a)
	{
		return *(long*)a != 0L;
	}

	/// <summary>
	/// Each getter reads the first word of its holder as a pointer to the engine object; the Baw
	/// and BawAlt forms are identical.
	/// </summary>
	internal unsafe static SelsaRen.EngineCore.Column* GetColumnFromBdl(std.bdl* a)
	{
		return *(SelsaRen.EngineCore.Column**)a;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseField* GetDatabaseFieldFromBaw(std.baw* a)
	{
		return *(SelsaRen.EngineCore.DatabaseField**)a;
	}

	internal unsafe static SelsaRen.EngineCore.FilestreamEntry* GetFilestreamEntryFromCfo(std.cfo* a)
	{
		return *(SelsaRen.EngineCore.FilestreamEntry**)a;
	}

	internal unsafe static SelsaRen.EngineCore.FilestreamEntry* GetFilestreamEntryFromPointer(FilestreamEntryPointer* a)
	{
		return *(SelsaRen.EngineCore.FilestreamEntry**)a;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseField* GetDatabaseFieldFromBub(std.bub* a)
	{
		return *(SelsaRen.EngineCore.DatabaseField**)a;
	}

	internal unsafe static SelsaRen.EngineCore.Column* GetColumnFromCfr(std.cfr* a)
	{
		return *(SelsaRen.EngineCore.Column**)a;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseField* GetDatabaseFieldFromBawAlt(std.baw* a)
	{
		return *(SelsaRen.EngineCore.DatabaseField**)a;
	}

	/// <summary>
	/// Each wraps the raw pointer in a managed value without reading through it.
	/// </summary>
	internal unsafe static SelsaRen.Common.cei WrapBauData(std.bau* ptr)
	{
		return new SelsaRen.Common.cei(ptr);
	}

	internal unsafe static SelsaRen.Common.cej WrapFilestreamEntryPointer(FilestreamEntryPointer* ptr)
	{
		return new SelsaRen.Common.cej(ptr);
	}

	internal unsafe static FilestreamEntryPointer* PassThroughFilestreamEntryPointer(FilestreamEntryPointer* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.bau* PassThroughBau(std.bau* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The text pointer, XML data and filestream field assignments each reinterpret their target as
	/// BinaryData and delegate to AssignBinaryData. They therefore rely on those types beginning
	/// with a BinaryData layout.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static SelsaRen.EngineCore.textptr* AssignTextPointer(SelsaRen.EngineCore.textptr* a, SelsaRen.EngineCore.textptr* A_0)
	{
		Module1.AssignBinaryData((SelsaRen.Common.BinaryData*)a, (SelsaRen.Common.BinaryData*)A_0);
		return a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static SelsaRen.EngineCore.XmlData* AssignXmlData(SelsaRen.EngineCore.XmlData* a, SelsaRen.EngineCore.XmlData* A_0)
	{
		Module1.AssignBinaryData((SelsaRen.Common.BinaryData*)a, (SelsaRen.Common.BinaryData*)A_0);
		return a;
	}

	internal unsafe static void ReleaseCgy(std.cgy* a)
	{
	}

	internal unsafe static void ReleaseCgz(std.cgz* a)
	{
	}

	/// <summary>
	/// Frees the buffer named by the field's first word, and only when that word is non-null.
	/// </summary>
	internal unsafe static void ReleaseFilestreamField(SelsaRen.EngineCore.FilestreamField* a)
	{
		void* buffer = *(void**)a;
		if (buffer != null)
		{
			Module1.FreeMemory(buffer);
		}
	}

	internal unsafe static SelsaRen.EngineCore.FilestreamField* AssignFilestreamData(SelsaRen.EngineCore.FilestreamField* a, SelsaRen.Common.BinaryData* data)
	{
		Module1.AssignBinaryData((SelsaRen.Common.BinaryData*)a, data);
		return a;
	}

	/// <summary>
	/// Returns the pointer to the smaller value, and _Left on ties because the test is *_Right
	/// &gt;= *_Left; for values 7 and 3 it returns the pointer to 3. MaxIntPointer behaves the same
	/// way for int.
	/// </summary>
	internal unsafe static ulong* MaxUlongPointer(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if (*_Right >= *_Left)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal unsafe static int CheckBufferRange(char* pszDest, ulong cchDest, ulong cchMax)
	{
		int result = 0;
		if (cchDest == 0uL || cchDest > cchMax)
		{
			result = -2147024809;
		}
		return result;
	}

	internal unsafe static int* MaxIntPointer(int* _Left, int* _Right)
	{
		int* result;
		if (*_Right >= *_Left)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	/// <summary>
	/// Each of these five forwards to one Environment or GC call with no added logic.
	/// </summary>
	internal static int GetProcessorCount()
	{
		return Environment.ProcessorCount;
	}

	internal static void CollectGarbage()
	{
		GC.Collect();
	}

	internal static void WaitForFinalizers()
	{
		GC.WaitForPendingFinalizers();
	}

	internal static void AddMemoryPressure(long bytesAllocated)
	{
		GC.AddMemoryPressure(bytesAllocated);
	}

	internal static void RemoveMemoryPressure(long bytesAllocated)
	{
		GC.RemoveMemoryPressure(bytesAllocated);
	}

	/// <summary>
	/// Picks the GC call by sign: +4096 adds 4096 bytes of pressure, -4096 removes 4096, and 0
	/// makes no call at all.
	/// </summary>
	internal static void AdjustMemoryPressure(long bytesAllocated)
	{
		if (bytesAllocated > 0L)
		{
			GC.AddMemoryPressure(bytesAllocated);
		}
		else
		{
			if (bytesAllocated < 0L)
			{
				// long.MinValue has no positive counterpart: its negation stays negative, and
				// GC.RemoveMemoryPressure throws on it.
				GC.RemoveMemoryPressure(-bytesAllocated);
			}
		}
	}

	/// <summary>
	/// Every UI forwarder here ignores the native MiddlewareUserInterface pointer and calls the
	/// static CoreEngineer.UserInterfaceObject, skipping silently when it is null. The EngineJob
	/// cast maps by underlying value, so the native and managed enums must keep matching numbers.
	/// </summary>
	internal unsafe static void StartJob(SelsaRen.EngineCore.MiddlewareUserInterface* a, SelsaRen.EngineCore.EngineJob job, SelsaRen.EngineCore.LSN startLsn, SelsaRen.EngineCore.LSN endLsn)
	{
		if (SelsaRen.Log.CoreEngineer.UserInterfaceObject != null)
		{
			// Both LSNs are converted to the managed Lsn type for the call.
			SelsaRen.Log.CoreEngineer.UserInterfaceObject.StartingJob((SelsaRen.Log.EngineJob)job, Module1.ToManagedLsn(startLsn), Module1.ToManagedLsn(endLsn));
		}
	}

	/// <summary>
	/// Overload for jobs measured by a step count; maxSteps is passed through unchanged.
	/// </summary>
	internal unsafe static void StartJob(SelsaRen.EngineCore.MiddlewareUserInterface* a, SelsaRen.EngineCore.EngineJob job, ulong maxSteps)
	{
		if (SelsaRen.Log.CoreEngineer.UserInterfaceObject != null)
		{
			SelsaRen.Log.CoreEngineer.UserInterfaceObject.StartingJob((SelsaRen.Log.EngineJob)job, maxSteps);
		}
	}

	/// <summary>
	/// Nothing is reported while no UI object is set, so the steps the UI sees cover only calls
	/// made while one existed.
	/// </summary>
	internal unsafe static void IncrementJobStep(SelsaRen.EngineCore.MiddlewareUserInterface* a, SelsaRen.EngineCore.EngineJob job)
	{
		if (SelsaRen.Log.CoreEngineer.UserInterfaceObject != null)
		{
			SelsaRen.Log.CoreEngineer.UserInterfaceObject.IncrementStep((SelsaRen.Log.EngineJob)job);
		}
	}

	/// <summary>
	/// The LSN is converted with ToManagedLsn, as in the LSN form of StartJob; the ulong overload
	/// below passes its value through unconverted.
	/// </summary>
	internal unsafe static void UpdateJobProgress(SelsaRen.EngineCore.MiddlewareUserInterface* a, SelsaRen.EngineCore.EngineJob job, SelsaRen.EngineCore.LSN lsn)
	{
		if (SelsaRen.Log.CoreEngineer.UserInterfaceObject != null)
		{
			SelsaRen.Log.CoreEngineer.UserInterfaceObject.UpdateProgress((SelsaRen.Log.EngineJob)job, Module1.ToManagedLsn(lsn));
		}
	}

	internal unsafe static void UpdateJobProgress(SelsaRen.EngineCore.MiddlewareUserInterface* a, SelsaRen.EngineCore.EngineJob job, ulong progressDatum)
	{
		if (SelsaRen.Log.CoreEngineer.UserInterfaceObject != null)
		{
			SelsaRen.Log.CoreEngineer.UserInterfaceObject.UpdateProgress((SelsaRen.Log.EngineJob)job, progressDatum);
		}
	}

	internal unsafe static void FinishJob(SelsaRen.EngineCore.MiddlewareUserInterface* a, SelsaRen.EngineCore.EngineJob job)
	{
		if (SelsaRen.Log.CoreEngineer.UserInterfaceObject != null)
		{
			SelsaRen.Log.CoreEngineer.UserInterfaceObject.FinishedJob((SelsaRen.Log.EngineJob)job);
		}
	}

	/// <summary>
	/// With no UI object the answer is false, so a job keeps running when nothing can cancel it.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsJobCancelled(SelsaRen.EngineCore.MiddlewareUserInterface* a, SelsaRen.EngineCore.EngineJob job)
	{
		return SelsaRen.Log.CoreEngineer.UserInterfaceObject != null && SelsaRen.Log.CoreEngineer.UserInterfaceObject.IsJobCancelled((SelsaRen.Log.EngineJob)job);
	}

	/// <summary>
	/// Only level and message reach RaiseOnMessageLogged; the appender and logger pointers are
	/// ignored, and the message goes on as the raw char pointer.
	/// </summary>
	internal unsafe static void RaiseLogMessage(SelsaRen.EngineCore.LoggingMessageDelegateLogAppender* a, SelsaRen.Common.Logger* logger, SelsaRen.Common._LoggingLevel level, char* message)
	{
		SelsaRen.Log.CoreConfig.RaiseOnMessageLogged(level, message);
	}

	internal unsafe static void ReleaseMessageAppender(SelsaRen.EngineCore.LoggingMessageDelegateLogAppender* a)
	{
	}

	/// <summary>
	/// Destroys the function holder A_0 by reinterpreting it as brq; the appender itself is
	/// untouched, and ReleaseMessageAppender does nothing.
	/// </summary>
	internal unsafe static void DestroyMessageAppenderFunction(SelsaRen.EngineCore.LoggingMessageDelegateLogAppender* a, boost.bow* A_0)
	{
		Module1.DestroyFunction((boost.brq*)A_0);
	}

	/// <summary>
	/// Turns the stored word back into the GCHandle made by AllocateLoggerHandle, frees it so the
	/// handle no longer keeps the CoreLogger alive, then zeroes the slot. Each allocation must be
	/// freed exactly once.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeLoggerHandle(CoreLoggerHandle* a)
	{
		IntPtr value = new IntPtr(*(long*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(long*)a = 0L;
	}

	/// <summary>
	/// GCHandle.Alloc without a type gives a normal handle that keeps t reachable until
	/// FreeLoggerHandle. Its value is written into the slot's first word, overwriting any handle
	/// already there without freeing it, so free the previous handle first.
	/// </summary>
	internal unsafe static CoreLoggerHandle* AllocateLoggerHandle(CoreLoggerHandle* a, SelsaRen.Log.CoreLogger t)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(t);
		*(void**)a = value.ToPointer();
		return a;
	}

	/// <summary>
	/// s_engineInstance is created on the first call and shared by all later calls.
	/// s_engineShutDown is not read here, so a call after ShutdownEngine creates a fresh instance.
	/// </summary>
	internal unsafe static SelsaRen.EngineCore.EngineImpl* GetEngineInstance()
	{
		if (Module1.s_engineInstance == null)
		{
			Module1.CreateEngineInstance();
		}
		return Module1.s_engineInstance;
	}

	internal static void NoOpEngineHook()
	{
	}

	/// <summary>
	/// Destroys the current instance, then nulls the field so GetEngineInstance cannot hand out the
	/// destroyed pointer, and records the shutdown in s_engineShutDown.
	/// </summary>
	internal unsafe static void ShutdownEngine()
	{
		Module1.DestroyEngineInstance(Module1.s_engineInstance);
		Module1.s_engineInstance = null;
		Module1.s_engineShutDown = true;
	}

	/// <summary>
	/// Exchanges the two pointers in place; the PassThrough helpers beside it return their argument
	/// unchanged.
	/// </summary>
	internal unsafe static void SwapUserInterfaces(SelsaRen.EngineCore.UserInterface** _Left, SelsaRen.EngineCore.UserInterface** _Right)
	{
		SelsaRen.EngineCore.UserInterface* ptr = *_Left;
		*_Left = *_Right;
		*_Right = ptr;
	}

	internal unsafe static SelsaRen.EngineCore.UserInterface** PassThroughUserInterfacePointer(SelsaRen.EngineCore.UserInterface** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void SwapLogAppenders(SelsaRen.Common.LogAppender** _Left, SelsaRen.Common.LogAppender** _Right)
	{
		SelsaRen.Common.LogAppender* ptr = *_Left;
		*_Left = *_Right;
		*_Right = ptr;
	}

	internal unsafe static SelsaRen.Common.LogAppender** PassThroughLogAppenderPointer(SelsaRen.Common.LogAppender** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ReleaseLogAppender(SelsaRen.Common.LogAppender* a)
	{
	}

	internal unsafe static int CheckBufferBounds(char* pszDest, ulong cchDest, ulong cchMax)
	{
		int result = 0;
		if (cchDest == 0uL || cchDest > cchMax)
		{
			result = -2147024809;
		}
		return result;
	}

	/// <summary>
	/// These three construction helpers have empty bodies and touch neither argument.
	/// </summary>
	internal unsafe static void ConstructHjRangeWithAllocator(std.hj* A_0, std.hj* A_1, std.bw A_2)
	{
	}

	internal unsafe static void ConstructHjRange(std.hj* _Left, std.hj* _Right)
	{
	}

	internal unsafe static void ConstructHnWithAllocator(std.hn* a, std.hj* _Al)
	{
	}

	internal unsafe static std.bx* CopyBxValue(std.bx* a, std.bx* _Right)
	{
		return Module1.AssignBxRange(a, _Right, 0uL, ulong.MaxValue);
	}

	/// <summary>
	/// Skips the call when a and _Right are the same object, so self-assignment leaves a untouched;
	/// CopyBxValue has no such check and always calls AssignBxRange.
	/// </summary>
	internal unsafe static std.bx* AssignBxIfDifferent(std.bx* a, std.bx* _Right)
	{
		if (a != _Right)
		{
			Module1.AssignBxRange(a, _Right, 0uL, ulong.MaxValue);
		}
		return a;
	}

	/// <summary>
	/// Maps the leading byte to a size in three bands: 0 to 2 give 3, 3 and 4 give 4, and 5 or more
	/// give 5. A leading byte of 7 yields 5.
	/// </summary>
	internal unsafe static ulong GetTimeFieldSize(SelsaRen.EngineCore.Time* time)
	{
		byte b = *(byte*)time;
		ulong result;
		if (b < 3u)
		{
			result = 3uL;
		}
		else
		{
			if (b >= 5u)
			{
				result = 5uL;
			}
			else
			{
				result = 4uL;
			}
		}
		return result;
	}

	/// <summary>
	/// Fixed sizes that ignore their argument: 8 for cfl and 4 for cfk.
	/// </summary>
	internal unsafe static ulong GetCflFixedSize(SelsaRen.EngineCore.detail.cfl* A_0)
	{
		return 8uL;
	}

	internal unsafe static ulong GetCfkFixedSize(SelsaRen.EngineCore.detail.cfk* A_0)
	{
		return 4uL;
	}

	/// <summary>
	/// Unlike the fixed sizes, SqlVariant and ClrSqlType sizes come from their length functions.
	/// </summary>
	internal unsafe static ulong GetSqlVariantSize(SelsaRen.EngineCore.SqlVariant* variant)
	{
		return Module1.GetSqlVariantLength(variant);
	}

	internal unsafe static ulong GetClrSqlTypeSize(SelsaRen.EngineCore.ClrSqlType* clrType)
	{
		return Module1.GetClrSqlTypeLength(clrType);
	}

	/// <summary>
	/// Recovers the worker from the handle stored by AllocateFieldFactoryHandle; the explicit cast
	/// throws InvalidCastException if the target is some other type.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static SelsaRen.Log.FieldFactoryWorker GetFieldFactoryWorker(FieldFactoryWorkerHandle* a)
	{
		IntPtr value = new IntPtr(*(long*)a);
		GCHandle gchandle = (GCHandle)value;
		return (SelsaRen.Log.FieldFactoryWorker)gchandle.Target;
	}

	/// <summary>
	/// Same steps as FreeLoggerHandle for the field factory slot: free the handle, then zero the
	/// word.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeFieldFactoryHandle(FieldFactoryWorkerHandle* a)
	{
		IntPtr value = new IntPtr(*(long*)a);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(long*)a = 0L;
	}

	/// <summary>
	/// Like AllocateLoggerHandle, stores a normal, non-pinning GCHandle that keeps the worker
	/// reachable until FreeFieldFactoryHandle.
	/// </summary>
	internal unsafe static FieldFactoryWorkerHandle* AllocateFieldFactoryHandle(FieldFactoryWorkerHandle* a, SelsaRen.Log.FieldFactoryWorker t)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(t);
		*(void**)a = value.ToPointer();
		return a;
	}

	/// <summary>
	/// The field-type helpers from here on each return a constant and never read their argument.
	/// They give the type code matching the field class, false for every nullability query, and
	/// fixed byte sizes where given: 16 for UniqueIdentifier, 1 for TinyInt, 2 for SmallInt, and 4
	/// for SmallMoney, SmallDateTime and Real.
	/// </summary>
	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeXmlField(SelsaRen.EngineCore.XmlField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.Xml;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableUdtField(SelsaRen.EngineCore.UdtField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeUdtField(SelsaRen.EngineCore.UdtField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.Udt;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeVarCharField(SelsaRen.EngineCore.VarCharField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.VarChar;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeVarBinaryField(SelsaRen.EngineCore.VarBinaryField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.VarBinary;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableUniqueIdentifierField(SelsaRen.EngineCore.UniqueIdentifierField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeUniqueIdentifierField(SelsaRen.EngineCore.UniqueIdentifierField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.UniqueIdentifier;
	}

	/// <summary>
	/// Where a type has both a plain and an Alt size getter, both return the same number.
	/// </summary>
	internal unsafe static ulong GetFieldSizeUniqueIdentifierField(SelsaRen.EngineCore.UniqueIdentifierField* a)
	{
		return 16uL;
	}

	internal unsafe static ulong GetFieldSizeUniqueIdentifierFieldAlt(SelsaRen.EngineCore.UniqueIdentifierField* a)
	{
		return 16uL;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableTinyIntField(SelsaRen.EngineCore.TinyIntField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeTinyIntField(SelsaRen.EngineCore.TinyIntField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.TinyInt;
	}

	internal unsafe static ulong GetFieldSizeTinyIntField(SelsaRen.EngineCore.TinyIntField* a)
	{
		return 1uL;
	}

	internal unsafe static ulong GetFieldSizeTinyIntFieldAlt(SelsaRen.EngineCore.TinyIntField* a)
	{
		return 1uL;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableTimestampField(SelsaRen.EngineCore.TimestampField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeTimestampField(SelsaRen.EngineCore.TimestampField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.Timestamp;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableTimeField(SelsaRen.EngineCore.TimeField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeTimeField(SelsaRen.EngineCore.TimeField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.Time;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeTextField(SelsaRen.EngineCore.TextField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.Text;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableSqlVariantField(SelsaRen.EngineCore.SqlVariantField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeSqlVariantField(SelsaRen.EngineCore.SqlVariantField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.SqlVariant;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableSmallMoneyField(SelsaRen.EngineCore.SmallMoneyField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeSmallMoneyField(SelsaRen.EngineCore.SmallMoneyField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.SmallMoney;
	}

	internal unsafe static ulong GetFieldSizeSmallMoneyField(SelsaRen.EngineCore.SmallMoneyField* a)
	{
		return 4uL;
	}

	internal unsafe static ulong GetFieldSizeSmallMoneyFieldAlt(SelsaRen.EngineCore.SmallMoneyField* a)
	{
		return 4uL;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableSmallIntField(SelsaRen.EngineCore.SmallIntField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeSmallIntField(SelsaRen.EngineCore.SmallIntField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.SmallInt;
	}

	internal unsafe static ulong GetFieldSizeSmallIntField(SelsaRen.EngineCore.SmallIntField* a)
	{
		return 2uL;
	}

	internal unsafe static ulong GetFieldSizeSmallIntFieldAlt(SelsaRen.EngineCore.SmallIntField* a)
	{
		return 2uL;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableSmallDateTimeField(SelsaRen.EngineCore.SmallDateTimeField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeSmallDateTimeField(SelsaRen.EngineCore.SmallDateTimeField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.SmallDateTime;
	}

	internal unsafe static ulong GetFieldSizeSmallDateTimeField(SelsaRen.EngineCore.SmallDateTimeField* a)
	{
		return 4uL;
	}

	internal unsafe static ulong GetFieldSizeSmallDateTimeFieldAlt(SelsaRen.EngineCore.SmallDateTimeField* a)
	{
		return 4uL;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableRealField(SelsaRen.EngineCore.RealField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeRealField(SelsaRen.EngineCore.RealField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.Real;
	}

	internal unsafe static ulong GetFieldSizeRealField(SelsaRen.EngineCore.RealField* a)
	{
		return 4uL;
	}

	internal unsafe static ulong GetFieldSizeRealFieldAlt(SelsaRen.EngineCore.RealField* a)
	{
		return 4uL;
	}

	/// <summary>
	/// NVarChar, like VarChar, VarBinary, Text, NText and Xml, gets only a type-code helper.
	/// </summary>
	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeNVarCharField(SelsaRen.EngineCore.NVarCharField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.NVarChar;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsNullableNumericField(SelsaRen.EngineCore.NumericField* a)
	{
		return false;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeNumericField(SelsaRen.EngineCore.NumericField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.Numeric;
	}

	internal unsafe static SelsaRen.EngineCore.DatabaseFieldType GetFieldTypeCodeNTextField(SelsaRen.EngineCore.NTextField* a)
	{
		return SelsaRen.EngineCore.DatabaseFieldType.NText;
	}
}
