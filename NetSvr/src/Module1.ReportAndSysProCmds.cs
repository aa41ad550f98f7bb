/*
 * Static helpers that read and write fields of native command and response objects at fixed byte
 * offsets. They cover report-data requests and responses, system-process info, locate, set-time
 * and push-status messages. Each getter and setter for one field uses the same offset, so a value
 * written by a setter comes back from its partner. A few setters check or convert their input and
 * raise presence flags that other accessors read; for example, elq and elr set byte 44, which elj
 * reads. The rest are growable-array helpers for 24-byte SondeInfo and 4-byte BaudEntry elements,
 * allocators and freers for 20-byte linked nodes, and runtime-class accessors that each return
 * dlj() or eau().
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;
using System.Windows.Forms;
using MLObjFrame;
using MLCmdFrame;
using MeasrLib;
using AppData;
using FuelSetup;
using NetSvrProcDLL;
using UtilCSOmega;
using DatabaseLib;
using FLResourcesTypes;
using LorsaNor;
using SaverDLL;
using NodeTalk2500;
using ErrHand500;


internal partial class Module1
{
	/// <summary>
	/// Passes the dialog to fbs as its CMLBaseDialog base and returns 1 whatever fbs does.
	/// </summary>
	internal static unsafe int eeq(CPromptHistoryDlg* b)
	{
		fbs((CMLBaseDialog*)b);
		return 1;
	}

	/// <summary>
	/// Does nothing when the static bkm is null. Otherwise it works on the CStatusBar embedded 176
	/// bytes into bkm: fcb runs on it first, then ext reads it, and that result goes to fbn
	/// together with what fbo returns for bkm and 1003.
	/// </summary>
	internal static unsafe void ees(CPromptHistoryDlg* b)
	{
		if (bkm != null)
		{
			fcb((CStatusBar*)((nint)bkm + 176));
			fbn(fbo((CWnd*)bkm, 1003u), ext((CStatusBar*)((nint)bkm + 176)));
		}
	}

	internal static unsafe void eet(CPromptHistoryDlg* b)
	{
		// Calls fcm on the dialog's window with 0.
		fcm((CWnd*)b, 0);
	}

	internal static unsafe CRuntimeClass* eev()
	{
		return dlj();
	}

	/// <summary>
	/// Stores the key at offset 94, then hands it with 133 to dnc, so the object holds the key
	/// whatever dnc does with it.
	/// </summary>
	internal static unsafe void efa(CRequestReplaceSensorsCmd* b, ushort uiwKey)
	{
		*(ushort*)((nint)b + 94) = uiwKey;
		dnc((COmegaCmd*)b, 133u, uiwKey);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool efc(CRequestReplaceSensorsCmd* b, ELNONO_AppMsg* pIAM)
	{
		// Delegates to dne with 134; unlike efa, it stores nothing in this object.
		return dne((COmegaCmd*)b, 134u, pIAM);
	}

	internal static unsafe CRuntimeClass* eff()
	{
		return eau();
	}

	internal static unsafe CRuntimeClass* efm()
	{
		return dlj();
	}

	internal static unsafe CRuntimeClass* efu()
	{
		return eau();
	}

	internal static unsafe CRuntimeClass* egb()
	{
		return dlj();
	}

	internal static unsafe CRuntimeClass* egi()
	{
		return eau();
	}

	internal static unsafe CRuntimeClass* egn()
	{
		return dlj();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool egs(CRequestRptDataCmd* b)
	{
		// Any nonzero byte at 316 counts as true, not just 1.
		return *(sbyte*)((nint)b + 316) != 0;
	}

	/// <summary>
	/// The CRequestRptDataCmd setters egt to ehi and the getters ehj to ehy share offsets 244 to
	/// 316, so each value written comes back unchanged from the getter at the same offset.
	/// </summary>
	internal static unsafe void egt(CRequestRptDataCmd* b, ENUM_OUTPUT_TYPE eOutputType)
	{
		*(ENUM_OUTPUT_TYPE*)((nint)b + 244) = eOutputType;
	}

	internal static unsafe void egu(CRequestRptDataCmd* b, byte uibIdentifier)
	{
		*(byte*)((nint)b + 248) = uibIdentifier;
	}

	internal static unsafe void egv(CRequestRptDataCmd* b, int ilIntervalMeasurement)
	{
		*(int*)((nint)b + 252) = ilIntervalMeasurement;
	}

	/// <summary>
	/// The incremental byte is written as sbyte and ehm casts it back unchecked, so 200 is stored
	/// as -56 and read again as 200.
	/// </summary>
	internal static unsafe void egw(CRequestRptDataCmd* b, byte uibIncremental)
	{
		*(sbyte*)((nint)b + 256) = (sbyte)uibIncremental;
	}

	internal static unsafe void egx(CRequestRptDataCmd* b, ushort uiwTransmitCount)
	{
		*(ushort*)((nint)b + 258) = uiwTransmitCount;
	}

	internal static unsafe void egy(CRequestRptDataCmd* b, int ilIntervalTransmit)
	{
		*(int*)((nint)b + 260) = ilIntervalTransmit;
	}

	internal static unsafe void egz(CRequestRptDataCmd* b, ENUM_DATABASE_DATA_TYPE eDatabaseDataType)
	{
		*(ENUM_DATABASE_DATA_TYPE*)((nint)b + 264) = eDatabaseDataType;
	}

	internal static unsafe void eha(CRequestRptDataCmd* b, ENUM_DISPLAY_MODE eDisplayMode)
	{
		*(ENUM_DISPLAY_MODE*)((nint)b + 268) = eDisplayMode;
	}

	internal static unsafe void ehb(CRequestRptDataCmd* b, byte uibCondition)
	{
		*(byte*)((nint)b + 272) = uibCondition;
	}

	internal static unsafe void ehc(CRequestRptDataCmd* b, byte uibSigDigits)
	{
		*(sbyte*)((nint)b + 273) = (sbyte)uibSigDigits;
	}

	internal static unsafe void ehd(CRequestRptDataCmd* b, byte uibWhole)
	{
		*(byte*)((nint)b + 274) = uibWhole;
	}

	internal static unsafe void ehe(CRequestRptDataCmd* b, byte uibMantissa)
	{
		*(byte*)((nint)b + 275) = uibMantissa;
	}

	/// <summary>
	/// The unsigned interval is stored by reinterpreting its bits as int, and ehw reverses this, so
	/// 4294967295 is held as -1 and returned as 4294967295.
	/// </summary>
	internal static unsafe void ehg(CRequestRptDataCmd* b, uint uilChangeInterval)
	{
		*(int*)((nint)b + 296) = (int)uilChangeInterval;
	}

	internal static unsafe void ehh(CRequestRptDataCmd* b, float fPercentHysteresis)
	{
		*(float*)((nint)b + 300) = fPercentHysteresis;
	}

	/// <summary>
	/// Hands the CGenericData embedded at 304 and cValue to coo; this method itself keeps no
	/// pointer to cValue.
	/// </summary>
	internal static unsafe void ehi(CRequestRptDataCmd* b, CGenericData* cValue)
	{
		coo((CGenericData*)((nint)b + 304), cValue);
	}

	internal static unsafe ENUM_OUTPUT_TYPE ehj(CRequestRptDataCmd* b)
	{
		return *(ENUM_OUTPUT_TYPE*)((nint)b + 244);
	}

	internal static unsafe byte ehk(CRequestRptDataCmd* b)
	{
		return unchecked((byte)(*(sbyte*)((nint)b + 248)));
	}

	internal static unsafe int ehl(CRequestRptDataCmd* b)
	{
		return *(int*)((nint)b + 252);
	}

	internal static unsafe byte ehm(CRequestRptDataCmd* b)
	{
		return unchecked((byte)(*(sbyte*)((nint)b + 256)));
	}

	internal static unsafe ushort ehn(CRequestRptDataCmd* b)
	{
		return *(ushort*)((nint)b + 258);
	}

	internal static unsafe int eho(CRequestRptDataCmd* b)
	{
		return *(int*)((nint)b + 260);
	}

	internal static unsafe ENUM_DATABASE_DATA_TYPE ehp(CRequestRptDataCmd* b)
	{
		return *(ENUM_DATABASE_DATA_TYPE*)((nint)b + 264);
	}

	internal static unsafe ENUM_DISPLAY_MODE ehq(CRequestRptDataCmd* b)
	{
		return *(ENUM_DISPLAY_MODE*)((nint)b + 268);
	}

	internal static unsafe byte ehr(CRequestRptDataCmd* b)
	{
		return unchecked((byte)(*(sbyte*)((nint)b + 272)));
	}

	internal static unsafe byte ehs(CRequestRptDataCmd* b)
	{
		return unchecked((byte)(*(sbyte*)((nint)b + 273)));
	}

	internal static unsafe byte eht(CRequestRptDataCmd* b)
	{
		return *(byte*)((nint)b + 274);
	}

	internal static unsafe byte ehu(CRequestRptDataCmd* b)
	{
		return *(byte*)((nint)b + 275);
	}

	/// <summary>
	/// Returns the address of the bytes at 276, not a copy; the next field starts at 296, so at
	/// most 20 bytes lie between, and writes through the pointer change the command directly.
	/// </summary>
	internal static unsafe byte* ehv(CRequestRptDataCmd* b)
	{
		return (byte*)((nint)b + 276);
	}

	internal static unsafe uint ehw(CRequestRptDataCmd* b)
	{
		return (uint)(*(int*)((nint)b + 296));
	}

	internal static unsafe float ehx(CRequestRptDataCmd* b)
	{
		return *(float*)((nint)b + 300);
	}

	internal static unsafe CGenericData* ehy(CRequestRptDataCmd* b)
	{
		// This is the same embedded object that ehi fills through coo.
		return (CGenericData*)((nint)b + 304);
	}

	internal static unsafe CRuntimeClass* eib()
	{
		return eau();
	}

	internal static unsafe byte eif(CRequestRptDataRsp* b)
	{
		// CRequestRptDataRsp keeps its identifier at 20; eig writes the same byte.
		return *(byte*)((nint)b + 20);
	}

	internal static unsafe void eig(CRequestRptDataRsp* b, byte uibIdentifier)
	{
		*(byte*)((nint)b + 20) = uibIdentifier;
	}

	internal static unsafe CRuntimeClass* eih()
	{
		return eau();
	}

	/// <summary>
	/// The CAsyncRptDataRsp getters eil to eix pair with the setters eiy to ejk by offset: output
	/// type 20, status 24, identifier 28, reference 30, time 32, data type 36, value 40, display
	/// mode 52, digits 56 to 58, logical state 80.
	/// </summary>
	internal static unsafe ENUM_OUTPUT_TYPE eil(CAsyncRptDataRsp* b)
	{
		return *(ENUM_OUTPUT_TYPE*)((nint)b + 20);
	}

	internal static unsafe byte eim(CAsyncRptDataRsp* b)
	{
		return *(byte*)((nint)b + 28);
	}

	internal static unsafe ENUM_ASYNCHRONOUS_STATUS ein(CAsyncRptDataRsp* b)
	{
		return *(ENUM_ASYNCHRONOUS_STATUS*)((nint)b + 24);
	}

	internal static unsafe ushort eio(CAsyncRptDataRsp* b)
	{
		return *(ushort*)((nint)b + 30);
	}

	internal static unsafe uint eip(CAsyncRptDataRsp* b)
	{
		return (uint)(*(int*)((nint)b + 32));
	}

	internal static unsafe ENUM_DATABASE_DATA_TYPE eiq(CAsyncRptDataRsp* b)
	{
		return *(ENUM_DATABASE_DATA_TYPE*)((nint)b + 36);
	}

	internal static unsafe CGenericData* eir(CAsyncRptDataRsp* b)
	{
		return (CGenericData*)((nint)b + 40);
	}

	internal static unsafe ENUM_DISPLAY_MODE eis(CAsyncRptDataRsp* b)
	{
		return *(ENUM_DISPLAY_MODE*)((nint)b + 52);
	}

	internal static unsafe byte eit(CAsyncRptDataRsp* b)
	{
		return *(byte*)((nint)b + 56);
	}

	internal static unsafe byte eiu(CAsyncRptDataRsp* b)
	{
		return *(byte*)((nint)b + 57);
	}

	internal static unsafe byte eiv(CAsyncRptDataRsp* b)
	{
		return *(byte*)((nint)b + 58);
	}

	internal static unsafe byte* eiw(CAsyncRptDataRsp* b)
	{
		// Address of the bytes from 59; the logical state at 80 bounds them to 21 bytes.
		return (byte*)((nint)b + 59);
	}

	internal static unsafe ENUM_LOGICAL_STATE eix(CAsyncRptDataRsp* b)
	{
		return *(ENUM_LOGICAL_STATE*)((nint)b + 80);
	}

	internal static unsafe void eiy(CAsyncRptDataRsp* b, ENUM_OUTPUT_TYPE eOutputType)
	{
		*(ENUM_OUTPUT_TYPE*)((nint)b + 20) = eOutputType;
	}

	internal static unsafe void eiz(CAsyncRptDataRsp* b, byte uibIdentifier)
	{
		*(byte*)((nint)b + 28) = uibIdentifier;
	}

	internal static unsafe void eja(CAsyncRptDataRsp* b, ENUM_ASYNCHRONOUS_STATUS eStatus)
	{
		*(ENUM_ASYNCHRONOUS_STATUS*)((nint)b + 24) = eStatus;
	}

	internal static unsafe void ejb(CAsyncRptDataRsp* b, ushort uiwReference)
	{
		*(ushort*)((nint)b + 30) = uiwReference;
	}

	internal static unsafe void ejc(CAsyncRptDataRsp* b, uint uilTime)
	{
		*(int*)((nint)b + 32) = (int)uilTime;
	}

	internal static unsafe void ejd(CAsyncRptDataRsp* b, ENUM_DATABASE_DATA_TYPE eDatabaseDataType)
	{
		*(ENUM_DATABASE_DATA_TYPE*)((nint)b + 36) = eDatabaseDataType;
	}

	internal static unsafe void eje(CAsyncRptDataRsp* b, CGenericData* cValue)
	{
		coo((CGenericData*)((nint)b + 40), cValue);
	}

	internal static unsafe void ejf(CAsyncRptDataRsp* b, ENUM_DISPLAY_MODE eDisplayMode)
	{
		*(ENUM_DISPLAY_MODE*)((nint)b + 52) = eDisplayMode;
	}

	/// <summary>
	/// ejg, ejh and eji write signed bytes while eit, eiu and eiv read unsigned ones; the bit
	/// pattern is kept, so 255 written comes back as 255.
	/// </summary>
	internal static unsafe void ejg(CAsyncRptDataRsp* b, byte uibSigDigits)
	{
		*(sbyte*)((nint)b + 56) = (sbyte)uibSigDigits;
	}

	internal static unsafe void ejh(CAsyncRptDataRsp* b, byte uibWhole)
	{
		*(sbyte*)((nint)b + 57) = (sbyte)uibWhole;
	}

	internal static unsafe void eji(CAsyncRptDataRsp* b, byte uibMantissa)
	{
		*(sbyte*)((nint)b + 58) = (sbyte)uibMantissa;
	}

	internal static unsafe void ejk(CAsyncRptDataRsp* b, ENUM_LOGICAL_STATE eLogicalState)
	{
		*(ENUM_LOGICAL_STATE*)((nint)b + 80) = eLogicalState;
	}

	internal static unsafe CRuntimeClass* ejm()
	{
		return dlj();
	}

	internal static unsafe CRuntimeClass* ejt()
	{
		return eau();
	}

	internal static unsafe CRuntimeClass* ejz()
	{
		return dlj();
	}

	/// <summary>
	/// Info type and file type sit in the adjacent bytes 250 and 251; each is written as sbyte and
	/// read back unchecked as byte, which keeps values 0 to 255.
	/// </summary>
	internal static unsafe void eke(CRequestSysProInfoCmd* b, byte eSysProInfoType)
	{
		*(sbyte*)((nint)b + 250) = unchecked((sbyte)eSysProInfoType);
	}

	internal static unsafe byte ekf(CRequestSysProInfoCmd* b)
	{
		return unchecked((byte)(*(sbyte*)((nint)b + 250)));
	}

	internal static unsafe void ekg(CRequestSysProInfoCmd* b, byte eFileType)
	{
		*(sbyte*)((nint)b + 251) = unchecked((sbyte)eFileType);
	}

	internal static unsafe byte ekh(CRequestSysProInfoCmd* b)
	{
		return unchecked((byte)(*(sbyte*)((nint)b + 251)));
	}

	/// <summary>
	/// The key is stored by bit reinterpretation at 244, ahead of the two type bytes.
	/// </summary>
	internal static unsafe void eki(CRequestSysProInfoCmd* b, uint uilKey)
	{
		*(int*)((nint)b + 244) = (int)uilKey;
	}

	internal static unsafe CRuntimeClass* ekm()
	{
		return eau();
	}

	/// <summary>
	/// Version parts of CRequestSysProInfoRsp sit at 39 (major), 40 (minor) and 42 (micro); eln,
	/// elo and elp write them.
	/// </summary>
	internal static unsafe byte ekq(CRequestSysProInfoRsp* b)
	{
		return *(byte*)((nint)b + 39);
	}

	internal static unsafe byte ekr(CRequestSysProInfoRsp* b)
	{
		return *(byte*)((nint)b + 40);
	}

	internal static unsafe ushort eks(CRequestSysProInfoRsp* b)
	{
		return *(ushort*)((nint)b + 42);
	}

	internal static unsafe byte ekv(CRequestSysProInfoRsp* b)
	{
		// Reads the state byte that els writes, and els writes it only for values 0 to 3.
		return *(byte*)((nint)b + 36);
	}

	internal static unsafe byte ekw(CRequestSysProInfoRsp* b)
	{
		return unchecked((byte)(*(sbyte*)((nint)b + 37)));
	}

	internal static unsafe ushort eky(CRequestSysProInfoRsp* b)
	{
		// The four file IDs are COmegaFileID objects embedded at 48, 64, 80 and 96, 16 bytes
		// apart; from each, dhw yields a ushort and dhu an ENUM_DATA_VOLUME.
		return dhw((COmegaFileID*)((nint)b + 48));
	}

	internal static unsafe ENUM_DATA_VOLUME ekz(CRequestSysProInfoRsp* b)
	{
		return dhu((COmegaFileID*)((nint)b + 48));
	}

	internal static unsafe ushort elb(CRequestSysProInfoRsp* b)
	{
		return dhw((COmegaFileID*)((nint)b + 64));
	}

	internal static unsafe ENUM_DATA_VOLUME elc(CRequestSysProInfoRsp* b)
	{
		return dhu((COmegaFileID*)((nint)b + 64));
	}

	internal static unsafe ushort ele(CRequestSysProInfoRsp* b)
	{
		return dhw((COmegaFileID*)((nint)b + 80));
	}

	internal static unsafe ENUM_DATA_VOLUME elf(CRequestSysProInfoRsp* b)
	{
		return dhu((COmegaFileID*)((nint)b + 80));
	}

	internal static unsafe ushort elh(CRequestSysProInfoRsp* b)
	{
		return dhw((COmegaFileID*)((nint)b + 96));
	}

	internal static unsafe ENUM_DATA_VOLUME eli(CRequestSysProInfoRsp* b)
	{
		return dhu((COmegaFileID*)((nint)b + 96));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool elj(CRequestSysProInfoRsp* b)
	{
		// Reads the flag that elq and elr set to 1; elk reads the flag at 45 that elv, elw and elx
		// set. None of these methods clears either flag.
		return *(sbyte*)((nint)b + 44) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool elk(CRequestSysProInfoRsp* b)
	{
		return *(sbyte*)((nint)b + 45) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ell(CRequestSysProInfoRsp* b, byte eFileType)
	{
		// True only when the file-type byte at 38, which ely writes, equals the given type.
		return *(byte*)((nint)b + 38) == eFileType;
	}

	internal static unsafe byte* elm(CRequestSysProInfoRsp* b)
	{
		// Address of the bytes at 20, which run up to the primary qualifier object at 28.
		return (byte*)((nint)b + 20);
	}

	internal static unsafe void eln(CRequestSysProInfoRsp* b, byte uibMajor)
	{
		*(byte*)((nint)b + 39) = uibMajor;
	}

	internal static unsafe void elo(CRequestSysProInfoRsp* b, byte uibMinor)
	{
		*(byte*)((nint)b + 40) = uibMinor;
	}

	internal static unsafe void elp(CRequestSysProInfoRsp* b, ushort uiwMicro)
	{
		*(ushort*)((nint)b + 42) = uiwMicro;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool elq(CRequestSysProInfoRsp* b, byte uibPrimaryQualifier)
	{
		// The flag at 44 is raised only when bConvertProcessQualPrimary succeeds; on failure,
		// error 5032 is logged, false is returned, and the flag keeps its old value.
		if (bConvertProcessQualPrimary((ENUM_PRIMARY_QUAL)uibPrimaryQualifier, (CPrimaryQual*)((nint)b + 28)))
		{
			*(sbyte*)((nint)b + 44) = 1;
			return true;
		}
		vLogError((ENUM_ERR)5032);
		return false;
	}

	internal static unsafe void elr(CRequestSysProInfoRsp* b, byte uibSubQualifier)
	{
		// Unlike elq, there is no success check: cda is called and the flag at 44 is set whatever
		// the sub-qualifier value.
		cda((CSubQual*)((nint)b + 32), (ENUM_SUB_QUAL)uibSubQualifier);
		*(sbyte*)((nint)b + 44) = 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool els(CRequestSysProInfoRsp* b, byte uibSysProcState)
	{
		bool flag = true;
		// Accepts 0 to 3; for example, 4 logs error 5044, returns false and leaves byte 36
		// unchanged.
		if (uibSysProcState > 3u)
		{
			vLogError((ENUM_ERR)5044);
			flag = false;
		}
		else
		{
			*(byte*)((nint)b + 36) = uibSysProcState;
		}
		return flag;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool elt(CRequestSysProInfoRsp* b, byte uibSysProInfoType)
	{
		bool flag = true;
		// Values above 5 log error 5035 and return false, but the byte at 37 is written in either
		// case, so ekw reads back 7 after elt(7) returns false.
		if (uibSysProInfoType > 5u)
		{
			vLogError((ENUM_ERR)5035);
			flag = false;
		}
		*(byte*)((nint)b + 37) = uibSysProInfoType;
		return flag;
	}

	internal static unsafe void elv(CRequestSysProInfoRsp* b, COmegaAddress* cNet, ushort uiwLocalFileID)
	{
		// Sets the address through dib before the local ID through dia, then raises the flag at
		// 45; elw and elx repeat this for the IDs at 64 and 80.
		COmegaFileID* ptr = (COmegaFileID*)((nint)b + 48);
		dib(ptr, cNet);
		dia(ptr, uiwLocalFileID);
		*(sbyte*)((nint)b + 45) = 1;
	}

	internal static unsafe void elw(CRequestSysProInfoRsp* b, COmegaAddress* cNet, ushort uiwLocalFileID)
	{
		COmegaFileID* ptr = (COmegaFileID*)((nint)b + 64);
		dib(ptr, cNet);
		dia(ptr, uiwLocalFileID);
		*(sbyte*)((nint)b + 45) = 1;
	}

	internal static unsafe void elx(CRequestSysProInfoRsp* b, COmegaAddress* cNet, ushort uiwLocalFileID)
	{
		COmegaFileID* ptr = (COmegaFileID*)((nint)b + 80);
		dib(ptr, cNet);
		dia(ptr, uiwLocalFileID);
		*(sbyte*)((nint)b + 45) = 1;
	}

	/// <summary>
	/// Writes the file type at 38 that ell compares, then fills the ID at 96; unlike elv, elw and
	/// elx, it leaves the flag at 45 untouched.
	/// </summary>
	internal static unsafe void ely(CRequestSysProInfoRsp* b, byte eFileType, COmegaAddress* cNet, ushort uiwLocalFileID)
	{
		*(sbyte*)((nint)b + 38) = unchecked((sbyte)eFileType);
		COmegaFileID* ptr = (COmegaFileID*)((nint)b + 96);
		dib(ptr, cNet);
		dia(ptr, uiwLocalFileID);
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static CSubQual* eam(CSubQual* A_0)
	{
		// Allocates a GCHandle for null, writes its IntPtr narrowed to int into the object's first
		// four bytes, and returns the same pointer so calls can be chained; ean does the same for
		// CPrimaryQual.
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int*)A_0 = (int)handle;
		return A_0;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static CPrimaryQual* ean(CPrimaryQual* A_0)
	{
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(int*)A_0 = (int)handle;
		return A_0;
	}

	internal static unsafe CRuntimeClass* emc()
	{
		return dlj();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool emi(CSysProcOnlineCmd* b, ELNONO_AppMsg* pIAM)
	{
		// Only a null message sets byte 238 to 1 and returns true; a non-null message returns
		// false and changes nothing.
		if (pIAM == null)
		{
			*(sbyte*)((nint)b + 238) = 1;
			return true;
		}
		return false;
	}

	internal static unsafe CRuntimeClass* emk()
	{
		return dlj();
	}

	internal static unsafe CRuntimeClass* ems()
	{
		return eau();
	}

	internal static unsafe CRuntimeClass* emz()
	{
		return dlj();
	}

	/// <summary>
	/// The time is stored as int bits at 244, and eng returns it as an unchanged uint.
	/// </summary>
	internal static unsafe void enf(CRequestSetTimeCmd* b, uint uilElnonoTime)
	{
		*(int*)((nint)b + 244) = (int)uilElnonoTime;
	}

	internal static unsafe uint eng(CRequestSetTimeCmd* b)
	{
		return (uint)(*(int*)((nint)b + 244));
	}

	internal static unsafe CRuntimeClass* enj()
	{
		return eau();
	}

	internal static unsafe uint enn(CRequestSetTimeRsp* b)
	{
		// CRequestSetTimeRsp holds its time at 24, its reference at 28 and a byte at 20; enq and
		// enr write the first two.
		return (uint)(*(int*)((nint)b + 24));
	}

	internal static unsafe ushort eno(CRequestSetTimeRsp* b)
	{
		return *(ushort*)((nint)b + 28);
	}

	internal static unsafe byte enp(CRequestSetTimeRsp* b)
	{
		return *(byte*)((nint)b + 20);
	}

	internal static unsafe void enq(CRequestSetTimeRsp* b, uint uilElnonoTime)
	{
		*(int*)((nint)b + 24) = (int)uilElnonoTime;
	}

	internal static unsafe void enr(CRequestSetTimeRsp* b, ushort uiwReference)
	{
		*(ushort*)((nint)b + 28) = uiwReference;
	}

	internal static unsafe CRuntimeClass* enu()
	{
		return dlj();
	}

	internal static unsafe CRuntimeClass* eob()
	{
		return eau();
	}

	internal static unsafe void eoh(void* A_0)
	{
		// The SondeInfo array helpers treat A_0 as three 32-bit pointers: begin at 0, end at 4 and
		// capacity end at 8, with 24-byte elements. eoh runs eog on each element from begin up to
		// end, then sets end back to begin and leaves capacity alone.
		SondeInfo* ptr = (SondeInfo*)(*(int*)((nint)A_0 + 4));
		SondeInfo* ptr2 = (SondeInfo*)(*(int*)A_0);
		for (; ptr2 != ptr; ptr2 = (SondeInfo*)((nint)ptr2 + 24))
		{
			eog(ptr2);
		}
		*(int*)((nint)A_0 + 4) = *(int*)A_0;
	}

	internal static unsafe void eoi(void* A_0, SondeInfo* _Val)
	{
		IntPtr* ptr = (IntPtr*)((nint)A_0 + 4);
		uint* ptr2 = (uint*)(*(int*)ptr);
		// If end has not reached capacity end, ens fills the slot at end and end moves on 24
		// bytes; otherwise eok receives the full end pointer and the value.
		if ((int)ptr2 != *(int*)((nint)A_0 + 8))
		{
			IntPtr* ptr3 = (IntPtr*)ptr;
			ens((SondeInfo*)(*(int*)ptr3), _Val);
			*(int*)ptr3 += 24;
		}
		else
		{
			eok(A_0, (SondeInfo*)ptr2, _Val);
		}
	}

	internal static unsafe void eoj(void* A_0, SondeInfo* _First, SondeInfo* _Last)
	{
		// Runs eog on each 24-byte element from _First up to but excluding _Last; an empty range
		// does nothing, and A_0 is not touched.
		SondeInfo* ptr = _First;
		while (ptr != _Last)
		{
			eog(ptr);
			ptr = (SondeInfo*)((nint)ptr + 24);
		}
	}

	internal static unsafe uint eon(void* A_0, uint _Newsize)
	{
		// Current capacity in elements comes from begin and capacity end, and the proposal is
		// capacity plus half. For example, capacity 10 proposes 15: a request for 20 returns 20,
		// and a request for 12 returns 15.
		uint num = (uint)((*(int*)((nint)A_0 + 8) - *(int*)A_0) / 24);
		uint num2 = num >> 1;
		// 178956970 is 4294967295 / 24 rounded down, the most elements whose byte size fits in 32
		// bits; if growing by half would pass it, the request is returned as is.
		if (num > 178956970u - num2)
		{
			return _Newsize;
		}
		uint num3 = num2 + num;
		uint result;
		if (num3 >= _Newsize)
		{
			result = num3;
		}
		else
		{
			result = _Newsize;
		}
		return result;
	}

	internal static unsafe SondeInfo* eoo(void* A_0, uint _Count)
	{
		// Counts above 178956970 call bwd before the multiply could wrap. For example, 200
		// elements need 4800 bytes and go to bwl, 100 elements need 2400 bytes and go to @new, and
		// 0 returns null.
		if (_Count > 178956970)
		{
			bwd();
		}
		uint num = _Count * 24u;
		void* result;
		if (num >= 4096u)
		{
			result = bwl(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (SondeInfo*)result;
	}

	internal static unsafe void eos(void* A_0)
	{
		// Same walk as eoh, but end is left in place.
		SondeInfo* ptr = (SondeInfo*)(*(int*)((nint)A_0 + 4));
		SondeInfo* ptr2 = (SondeInfo*)(*(int*)A_0);
		for (; ptr2 != ptr; ptr2 = (SondeInfo*)((nint)ptr2 + 24))
		{
			eog(ptr2);
		}
	}

	internal static unsafe CRuntimeClass* eou()
	{
		return dlj();
	}

	internal static unsafe CRuntimeClass* epb()
	{
		return eau();
	}

	internal static unsafe CRuntimeClass* eph()
	{
		return dlj();
	}

	internal static unsafe CRuntimeClass* epo()
	{
		return eau();
	}

	internal static unsafe CRuntimeClass* epu()
	{
		return dlj();
	}

	internal static unsafe CRuntimeClass* eqb()
	{
		return eau();
	}

	internal static unsafe CRuntimeClass* eqh()
	{
		return dlj();
	}

	internal static unsafe void eql(void* A_0)
	{
		// Passes the same pointer to erk as both arguments.
		erk(A_0, A_0);
	}

	internal static unsafe void eqn(CLocateSysProCmd* b)
	{
		// Resets both qualifiers of the locate command to value 0 of their enums: the primary at
		// 244 and the sub at 248.
		cdd((CPrimaryQual*)((nint)b + 244), (ENUM_PRIMARY_QUAL)0);
		cda((CSubQual*)((nint)b + 248), (ENUM_SUB_QUAL)0);
	}

	internal static unsafe CRuntimeClass* eqt()
	{
		return eau();
	}

	internal static unsafe byte eqx(CLocateSysProRsp* b)
	{
		// CLocateSysProRsp version parts sit at 28 (major), 29 (minor) and 30 (micro); erd, ere
		// and erf write them, and erc gives the bytes from 32.
		return *(byte*)((nint)b + 28);
	}

	internal static unsafe byte eqy(CLocateSysProRsp* b)
	{
		return *(byte*)((nint)b + 29);
	}

	internal static unsafe ushort eqz(CLocateSysProRsp* b)
	{
		return *(ushort*)((nint)b + 30);
	}

	internal static unsafe byte* erc(CLocateSysProRsp* b)
	{
		return (byte*)((nint)b + 32);
	}

	internal static unsafe void erd(CLocateSysProRsp* b, byte uibMajor)
	{
		*(byte*)((nint)b + 28) = uibMajor;
	}

	internal static unsafe void ere(CLocateSysProRsp* b, byte uibMinor)
	{
		*(byte*)((nint)b + 29) = uibMinor;
	}

	internal static unsafe void erf(CLocateSysProRsp* b, ushort uiwMicro)
	{
		*(ushort*)((nint)b + 30) = uiwMicro;
	}

	internal static unsafe void* erl(void* A_0)
	{
		// Allocates one 20-byte node, points its three link slots at itself, then sets bytes 12
		// and 13 to 1; a nonzero byte 13 is what stops erp at this node.
		int* ptr = erm(A_0, 1u);
		*ptr = (int)ptr;
		ptr[1] = (int)ptr;
		ptr[2] = (int)ptr;
		*(sbyte*)(ptr + 3) = 1;
		*(sbyte*)((nint)ptr + 13) = 1;
		return ptr;
	}

	internal static unsafe int* erm(void* A_0, uint _Count)
	{
		// 214748364 is 4294967295 / 20 rounded down; sizes of 4096 bytes or more go to bwl,
		// smaller nonzero ones to @new, and zero yields null.
		if (_Count > 214748364)
		{
			bwd();
		}
		uint num = _Count * 20u;
		void* result;
		if (num >= 4096u)
		{
			result = bwl(num);
		}
		else if (num != 0)
		{
			result = @new(num);
		}
		else
		{
			result = null;
		}
		return (int*)result;
	}

	internal static unsafe void erp(void* A_0, void* _Al, void* _Rootnode)
	{
		// For each node whose byte 13 is 0, it recurses into the link at 8, then steps along the
		// link at 0 and deletes the node's 20 bytes. The walk stops at the first node with a
		// nonzero byte 13, such as the one erl builds, and that node is not freed.
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				erp(A_0, _Al, (void*)(*(int*)((nint)_Rootnode + 8)));
				void* ptr = _Rootnode;
				_Rootnode = (void*)(*(int*)_Rootnode);
				delete(ptr, 20u);
			}
			while (*(sbyte*)((nint)_Rootnode + 13) == 0);
		}
	}

	internal static unsafe void erq(void* A_0)
	{
		ert(A_0);
	}

	internal static unsafe void ers(void* A_0)
	{
		ert(A_0);
	}

	internal static unsafe void ert(void* A_0)
	{
		// Frees the 20-byte node whose address is held at offset 4 of A_0, when that address is
		// non-null; erq and ers both end up here.
		uint* ptr = (uint*)(*(int*)((nint)A_0 + 4));
		if (ptr != null)
		{
			delete(ptr, 20u);
		}
	}

	internal static unsafe void delete(void* A_0, void* A_1, void* A_2)
	{
	}

	internal static unsafe CUnsolicitedPromptRsp* ery(CUnsolicitedPromptRsp* b, CUnsolicitedPromptRsp* A_0)
	{
		// Passes both responses to eay as their COmegaRsp base and returns b so calls can be
		// chained; esb does the same.
		eay((COmegaRsp*)b, (COmegaRsp*)A_0);
		return b;
	}

	internal static unsafe CUnsolicitedLocateSysProRsp* esb(CUnsolicitedLocateSysProRsp* b, CUnsolicitedLocateSysProRsp* A_0)
	{
		eay((COmegaRsp*)b, (COmegaRsp*)A_0);
		return b;
	}

	internal static unsafe CUnsolicitedCmdFactory* esd(CUnsolicitedCmdFactory* b)
	{
		// Both esd overloads and esf return b and do nothing else.
		return b;
	}

	internal static unsafe void ese(CUnsolicitedCmdFactory* b)
	{
	}

	[SpecialName]
	internal static unsafe CUnsolicitedCmdFactory* esd(CUnsolicitedCmdFactory* b, CUnsolicitedCmdFactory* cArg)
	{
		return b;
	}

	internal static unsafe CUnsolicitedCmdFactory* esf(CUnsolicitedCmdFactory* b, CUnsolicitedCmdFactory* cAddr)
	{
		return b;
	}

	internal static void esh(int iRetryCount, int iNetworkTimeout, int iSpaceRetryLimit, int iInterPacketTimeout)
	{
		// Stores the four settings in the statics bsq, bsp, bso and bsn with no checks, so zero or
		// negative values are kept as given.
		bsq = iRetryCount;
		bsp = iNetworkTimeout;
		bso = iSpaceRetryLimit;
		bsn = iInterPacketTimeout;
	}

	internal static unsafe void esj()
	{
		// Registers esk with _atexit_m so that it runs when the process exits.
		_atexit_m(&esk);
	}

	internal static unsafe CRuntimeClass* esl()
	{
		return dlj();
	}

	/// <summary>
	/// Writes the key at offset 94, the same offset efa uses on its command, but makes no other
	/// call.
	/// </summary>
	internal static unsafe void esq(CUnsolicitedDataPushStatus* b, ushort uiwKey)
	{
		*(ushort*)((nint)b + 94) = uiwKey;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool est(CUnsolicitedDataPushStatus* b, int status, CStr* str)
	{
		bool result = false;
		// Statuses 0 to 5 each pass a resource ID from 34081 to 34086 to fcr with str and true,
		// then return true; for example, status 3 uses 34084. Any other status returns false
		// without calling fcr.
		switch (status)
		{
		case 0:
			fcr(str, 34081u, true);
			result = true;
			break;
		case 1:
			fcr(str, 34082u, true);
			result = true;
			break;
		case 2:
			fcr(str, 34083u, true);
			result = true;
			break;
		case 3:
			fcr(str, 34084u, true);
			result = true;
			break;
		case 4:
			fcr(str, 34085u, true);
			result = true;
			break;
		case 5:
			fcr(str, 34086u, true);
			result = true;
			break;
		}
		return result;
	}

	internal static unsafe void esv(CWnd* cwnd)
	{
		// Keeps the cwnd pointer itself in the static bte.
		bte = cwnd;
	}

	internal static unsafe void esy(void* A_0)
	{
		// The BaudEntry helpers use the same begin, end and capacity-end layout as the SondeInfo
		// ones but with 4-byte elements; esy runs exo on each element and resets end to begin.
		uint* ptr = (uint*)(*(int*)((nint)A_0 + 4));
		uint* ptr2 = (uint*)(*(int*)A_0);
		for (; ptr2 != ptr; ptr2++)
		{
			exo((BaudEntry*)ptr2);
		}
		*(int*)((nint)A_0 + 4) = *(int*)A_0;
	}

	internal static unsafe void esz(void* A_0, BaudEntry* _Val)
	{
		IntPtr* ptr = (IntPtr*)((nint)A_0 + 4);
		uint* ptr2 = (uint*)(*(int*)ptr);
		// If there is room, exk fills the slot at end and end advances 4 bytes; if the array is
		// full, etd receives the end pointer and the value.
		if ((int)ptr2 != *(int*)((nint)A_0 + 8))
		{
			IntPtr* ptr3 = (IntPtr*)ptr;
			exk((BaudEntry*)(*(int*)ptr3), _Val);
			*(int*)ptr3 += 4;
		}
		else
		{
			etd(A_0, (BaudEntry*)ptr2, _Val);
		}
	}

	internal static unsafe void etb(void* A_0, BaudEntry* _First, BaudEntry* _Last)
	{
		// Runs exo on each 4-byte element from _First up to but excluding _Last; A_0 is not read.
		BaudEntry* ptr = _First;
		while (ptr != _Last)
		{
			exo(ptr);
			ptr = (BaudEntry*)((nint)ptr + 4);
		}
	}

	internal static unsafe uint etg(void* A_0, uint _Newsize)
	{
		// Capacity in elements is the byte span shifted right by 2, and growth again adds half, so
		// 8 becomes 12 unless the request is larger. 1073741823 is 4294967295 / 4 rounded down.
		int num = *(int*)((nint)A_0 + 8) - *(int*)A_0 >> 2;
		uint num2 = (uint)num >> 1;
		if ((uint)num > 1073741823u - num2)
		{
			return _Newsize;
		}
		uint num3 = num2 + (uint)num;
		uint result;
		if (num3 >= _Newsize)
		{
			result = num3;
		}
		else
		{
			result = _Newsize;
		}
		return result;
	}
}
