/*
 * Provides copy-assignment, element access, growth and archive serialization helpers for native
 * structures reached through fixed byte offsets. The structures are system procedures, their
 * trigger, evaluation and alarm arrays, field-wizard node, system-procedure and file data with
 * their linked lists, and several single-string wrapper types. Assign helpers copy the base part
 * first, then each member at its offset, and rebuild owned collections entry by entry through the
 * Add and AddTail helpers. Array Serialize methods move the element count first and resize on
 * load. They then pass the raw element buffer to a SerializeElements helper, which copies it in
 * chunks whose byte size fits a signed int. Qualifier roots keep enum values behind GCHandles
 * whose values are stored in native memory.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

using LorsaNor;
using Utility;

internal unsafe partial class Module1
{
/// <summary>
/// Copies the base system-procedure part through its virtual assignment, then the EQA data block;
/// returns the target so calls can chain.
/// </summary>
internal static CEQASysProc* CEQASysProc_Assign(CEQASysProc* @this, CEQASysProc* param0)
{
  CSysProc_AssignVirtual((CSysProc*) @this, (CSysProc*) param0);
  // Offset 368 is where the EQA data block starts; SetMemberValues and GetMemberValues use the
  // same offset, so all three must change together.
  CEQASysProcData_Assign((CEQASysProcData*) ((nint) @this + 368), (CEQASysProcData*) ((nint) param0 + 368));
  return @this;
}

/// <summary>
/// Parses a wide-character string with the C runtime _wtoi, which stops at the first character that
/// isn't part of a number and yields 0 when none can be read, so "12ab" gives 12 and "ab" gives 0.
/// </summary>
internal static int iConvertStringToInt(char* pszInput)
{
  return _wtoi(pszInput);
}


/// <summary>
/// Replaces the object's EQA data block with a full copy of the given data, using the self-check
/// and rebuild of CEQASysProcData_Assign.
/// </summary>
internal static void CEQASysProc_SetMemberValues(CEQASysProc* @this, CEQASysProcData* eqaSysProcData)
{
  CEQASysProcData_Assign((CEQASysProcData*) ((nint) @this + 368), eqaSysProcData);
}


/// <summary>
/// Returns a pointer into the object itself rather than a copy, so changes made through it alter
/// the system procedure directly and the pointer is only valid while the object lives.
/// </summary>
internal static CEQASysProcData* CEQASysProc_GetMemberValues(CEQASysProc* @this)
{
  return (CEQASysProcData*) ((nint) @this + 368);
}


/// <summary>
/// Bounds-checked access into a buffer of 4-byte trigger IDs whose data pointer sits at offset 4
/// and count at offset 8; index 2 yields the buffer address plus 8, while negative or too-large
/// indexes raise an invalid-argument exception.
/// </summary>
internal static ENUM_EE_SYSPROC_TRIGID* CEETrigIDArray_GetAt(CEETrigIDArray* @this, int nIndex)
{
  if (nIndex >= 0 && nIndex < *(int*) ((nint) @this + 8))
    return (ENUM_EE_SYSPROC_TRIGID*) (nIndex * 4 + *(int*) ((nint) @this + 4));
  AfxThrowInvalidArgException();
  return null;
}


/// <summary>
/// Count-prefixed serialization: when storing, the current count is written as an unsigned int;
/// when loading, the count read from the archive resizes the array so the buffer can hold the
/// elements that follow.
/// </summary>
internal static void CEETrigIDArray_Serialize(CEETrigIDArray* @this, CArchive* ar)
{
  // Bit 0 of the archive's mode word at offset 24 selects the direction: clear means store, set
  // means load, matching the branches below.
  if ((*(int*) ((nint) ar + 24) & 1) == 0)
  {
    CArchive_WriteUInt(ar, (uint) *(int*) ((nint) @this + 8));
  }
  else
  {
    uint lNewSize = CArchive_ReadUInt(ar);
    // Resizing must happen before the buffer pointer and count are read below, since SetSize may
    // reallocate the buffer.
    CEETrigIDArray_SetSize(@this, (int) lNewSize, -1);
  }
  // Pointer and count are read after the branch, so on load they reflect the size just set.
  CEETrigIDArray_SerializeElements(ar, (ENUM_EE_SYSPROC_TRIGID*) *(int*) ((nint) @this + 4), *(int*) ((nint) @this + 8));
}


/// <summary>
/// Read-only access with a 52-byte stride: index 3 yields the buffer address plus 156; out-of-range
/// indexes raise an invalid-argument exception.
/// </summary>
internal static CEqaEvalData* CEqaEvalDataArray_GetAtConst(CEqaEvalDataArray* @this, int nIndex)
{
  if (nIndex >= 0 && nIndex < *(int*) ((nint) @this + 8))
    return (CEqaEvalData*) (nIndex * 52 + *(int*) ((nint) @this + 4));
  AfxThrowInvalidArgException();
  return null;
}


/// <summary>
/// Appends a copy of newElement: the current count becomes the new index, the array grows by one,
/// and the new slot is filled by CEqaEvalData_Assign. With 3 elements the array grows to 4, the
/// slot at byte offset 156 is assigned, and 3 is returned.
/// </summary>
internal static int CEqaEvalDataArray_Add(CEqaEvalDataArray* @this, CEqaEvalData* newElement)
{
  int nIndex = *(int*) ((nint) @this + 8);
  if (nIndex < 0)
    AfxThrowInvalidArgException();
  // Growth comes first so the slot exists; the buffer pointer is re-read on the next line because
  // SetSize may have moved it.
  CEqaEvalDataArray_SetSize(@this, nIndex + 1, -1);
  CEqaEvalData_Assign((CEqaEvalData*) (nIndex * 52 + *(int*) ((nint) @this + 4)), newElement);
  return nIndex;
}


/// <summary>
/// Same append pattern for 168-byte alarm entries; with 2 entries the copy lands at byte offset 336
/// and 2 is returned.
/// </summary>
internal static int CEEAlarmDataArray_Add(CEEAlarmDataArray* @this, CCndEvalData* newElement)
{
  int nIndex = *(int*) ((nint) @this + 8);
  if (nIndex < 0)
    AfxThrowInvalidArgException();
  CEEAlarmDataArray_SetSize(@this, nIndex + 1, -1);
  CCndEvalData_Assign((CCndEvalData*) (nIndex * 168 + *(int*) ((nint) @this + 4)), newElement);
  return nIndex;
}


/// <summary>
/// Moves trigger IDs as raw 4-byte values between archive and buffer. Each pass handles at most
/// 536870911 elements, so its byte count, 536870911 * 4 = 2147483644, stays within a signed int;
/// smaller arrays go in one pass, e.g. 10 IDs as 40 bytes.
/// </summary>
internal static void CEETrigIDArray_SerializeElements(CArchive* ar, ENUM_EE_SYSPROC_TRIGID* pElements, int nCount)
{
  // A non-empty count requires a buffer; zero elements with a null buffer are accepted.
  if (nCount != 0 && pElements == null)
    AfxThrowInvalidArgException();
  uint cbToCopy;
  uint nBytesToCopy;
  ENUM_EE_SYSPROC_TRIGID* pObjPos;
  ENUM_EE_SYSPROC_TRIGID* pObj;
  if ((*(int*) ((nint) ar + 24) & 1) == 0)
  {
    cbToCopy = (uint)nCount;
    if ((uint)nCount > 0U)
    {
      pObj = pElements;
      do
      {
        nBytesToCopy = cbToCopy < 536870911U ? (uint)(int)cbToCopy : 536870911U;
        CArchive_Write(ar, (void*)pObj, nBytesToCopy * 4U);
        // Subtract the elements handled and advance the pointer by their byte size to reach the
        // next chunk.
        cbToCopy -= nBytesToCopy;
        pObj = (ENUM_EE_SYSPROC_TRIGID*)((int)(nBytesToCopy * 4U) + (nint)pObj);
      }
      while (cbToCopy > 0U);
    }
  }
  else
  {
    cbToCopy = (uint)nCount;
    if ((uint)nCount <= 0U)
      return;
    pObjPos = pElements;
    while (true)
    {
      nBytesToCopy = cbToCopy < 536870911U ? (uint)(int)cbToCopy : 536870911U;
      uint cbNeededCopy = nBytesToCopy * 4U;
      // A short read means the archive ran out before all elements arrived; the loop is left and
      // an archive exception raised instead of returning with a partly filled buffer.
      if ((int)CArchive_Read(ar, (void*)pObjPos, cbNeededCopy) != (int)cbNeededCopy)
        break;
      cbToCopy -= nBytesToCopy;
      pObjPos = (ENUM_EE_SYSPROC_TRIGID*)((int)(nBytesToCopy * 4U) + (nint)pObjPos);
      // Returns normally only once every element has been read.
      if (cbToCopy <= 0U)
        return;
    }
    AfxThrowArchiveException(3, null);
  }
}


/// <summary>
/// Writes nothing to the dump context.
/// </summary>
internal static void CObject_Dump(CObject* @this, CDumpContext* dc)
{
}


/// <summary>
/// Performs no checks and returns at once.
/// </summary>
internal static void CObject_AssertValid(CObject* @this)
{
}


/// <summary>
/// No data is read or written for the base object part.
/// </summary>
internal static void CObject_Serialize(CObject* @this)
{
}


/// <summary>
/// Appends at the index equal to the current count through SetAtGrow, which enlarges the array to
/// fit that index; returns the index the string landed at.
/// </summary>
internal static int CStringArray_Add(CStringArray* @this, ATL.CString* newElement)
{
  int nIndex = *(int*) ((nint) @this + 8);
  CStringArray_SetAtGrow(@this, nIndex, newElement);
  return nIndex;
}

/// <summary>
/// Deep-copies EQA data: three collections are cleared and refilled from the source entry by entry,
/// so the target holds its own copies. Self-assignment returns at once, which matters because
/// clearing first would otherwise wipe the source.
/// </summary>
internal static CEQASysProcData* CEQASysProcData_Assign(
  CEQASysProcData* @this,
  CEQASysProcData* param1)
{
  try
  {
    if ((nint) @this == (nint) param1)
      return @this;
    // Trigger-name string array at offset 4; its count lives 8 bytes further in, at offset 12 of
    // the data block.
    CStringArray* pcTriggerName = (CStringArray*) ((nint) @this + 4);
    CStringArray_RemoveAll(pcTriggerName);
    int nNumStringTriggers = *(int*) ((nint) param1 + 12);
    for (int index = 0; index < nNumStringTriggers; ++index)
      CStringArray_Add(pcTriggerName, CStringArray_GetAt((CStringArray*) ((nint) param1 + 4), index));
    // Evaluation array at offset 24 with its count at 32; emptied before copies are appended.
    CEqaEvalDataArray* pcTrigProg = (CEqaEvalDataArray*) ((nint) @this + 24);
    CEqaEvalDataArray_SetSize(pcTrigProg, 0, -1);
    int nNumTrigProgs = *(int*) ((nint) param1 + 32);
    for (int index = 0; index < nNumTrigProgs; ++index)
      CEqaEvalDataArray_Add(pcTrigProg,
        CEqaEvalDataArray_GetAt((CEqaEvalDataArray*) ((nint) param1 + 24), index));
    // Alarm array at offset 44 with its count at 52, rebuilt the same way.
    CEEAlarmDataArray* pcAlarmProg = (CEEAlarmDataArray*) ((nint) @this + 44);
    CEEAlarmDataArray_SetSize(pcAlarmProg, 0, -1);
    int nNumAlarmProgs = *(int*) ((nint) param1 + 52);
    for (int index = 0; index < nNumAlarmProgs; ++index)
      CEEAlarmDataArray_Add(pcAlarmProg,
        CEEAlarmDataArray_GetAt((CEEAlarmDataArray*) ((nint) param1 + 44), index));
  }
  catch (Exception ex)
  {
    // Any failure is logged with its full text and rethrown, so the target may be left partly
    // rebuilt.
    Logger.LogError(ex.ToString());
    throw ex;
  }
  return @this;
}

/// <summary>
/// Same 52-byte stride and bounds check as GetAtConst, returning a pointer through which the entry
/// can be changed.
/// </summary>
internal static CEqaEvalData* CEqaEvalDataArray_GetAt(CEqaEvalDataArray* @this, int nIndex)
{
  if (nIndex >= 0 && nIndex < *(int*) ((nint) @this + 8))
    return (CEqaEvalData*) (nIndex * 52 + *(int*) ((nint) @this + 4));
  AfxThrowInvalidArgException();
  return null;
}


/// <summary>
/// Same count-then-elements scheme as the trigger array, applied to 52-byte evaluation entries.
/// </summary>
internal static void CEqaEvalDataArray_Serialize(CEqaEvalDataArray* @this, CArchive* ar)
{
  if ((*(int*) ((nint) ar + 24) & 1) == 0)
  {
    CArchive_WriteUInt(ar, (uint) *(int*) ((nint) @this + 8));
  }
  else
  {
    uint lNewSize = CArchive_ReadUInt(ar);
    CEqaEvalDataArray_SetSize(@this, (int)lNewSize, -1);
  }
  CEqaEvalDataArray_SerializeElements(ar, (CEqaEvalData*) *(int*) ((nint) @this + 4), *(int*) ((nint) @this + 8));
}


/// <summary>
/// Bounds-checked access with a 168-byte stride: index 1 yields the buffer address plus 168.
/// </summary>
internal static CCndEvalData* CEEAlarmDataArray_GetAt(CEEAlarmDataArray* @this, int nIndex)
{
  if (nIndex >= 0 && nIndex < *(int*) ((nint) @this + 8))
    return (CCndEvalData*) (nIndex * 168 + *(int*) ((nint) @this + 4));
  AfxThrowInvalidArgException();
  return null;
}


/// <summary>
/// Same count-prefixed scheme for 168-byte alarm entries.
/// </summary>
internal static void CEEAlarmDataArray_Serialize(CEEAlarmDataArray* @this, CArchive* ar)
{
  if ((*(int*) ((nint) ar + 24) & 1) == 0)
  {
    CArchive_WriteUInt(ar, (uint) *(int*) ((nint) @this + 8));
  }
  else
  {
    uint lNewSize = CArchive_ReadUInt(ar);
    CEEAlarmDataArray_SetSize(@this, (int)lNewSize, -1);
  }
  CEEAlarmDataArray_SerializeElements(ar, (CCndEvalData*) *(int*) ((nint) @this + 4), *(int*) ((nint) @this + 8));
}


/// <summary>
/// Raw block copy of 52-byte entries; the per-pass cap of 41297762 elements gives 41297762 * 52 =
/// 2147483624 bytes, within a signed int. A zero count returns before any pass in both directions.
/// </summary>
internal static void CEqaEvalDataArray_SerializeElements(
  CArchive* ar,
  CEqaEvalData* pElements,
  int nCount)
{
  if (nCount != 0 && pElements == null)
    AfxThrowInvalidArgException();
  uint cbToCopy;
  uint nBytesToCopy;
  CEqaEvalData* pObjPos;
  CEqaEvalData* pObj;
  if ((*(int*) ((nint) ar + 24) & 1) == 0)
  {
    cbToCopy = (uint)nCount;
    if ((uint)nCount <= 0U)
      return;
    pObj = pElements;
    do
    {
      nBytesToCopy = cbToCopy < 41297762U ? (uint)(int)cbToCopy : 41297762U;
      uint nBytes = nBytesToCopy * 52U;
      CArchive_Write(ar, (void*)pObj, nBytes);
      cbToCopy -= nBytesToCopy;
      pObj = (CEqaEvalData*)((int)nBytes + (nint)pObj);
    }
    while (cbToCopy > 0U);
  }
  else
  {
    cbToCopy = (uint)nCount;
    if ((uint)nCount <= 0U)
      return;
    pObjPos = pElements;
    while (true)
    {
      nBytesToCopy = cbToCopy < 41297762U ? (uint)(int)cbToCopy : 41297762U;
      uint nBytes = nBytesToCopy * 52U;
      uint cbNeededCopy = nBytes;
      // A read shorter than requested ends the loop and raises an archive exception.
      if ((int)CArchive_Read(ar, (void*)pObjPos, cbNeededCopy) != (int)cbNeededCopy)
        break;
      cbToCopy -= nBytesToCopy;
      pObjPos = (CEqaEvalData*)((int)nBytes + (nint)pObjPos);
      if (cbToCopy <= 0U)
        return;
    }
    AfxThrowArchiveException(3, null);
  }
}

/// <summary>
/// Raw block copy of 168-byte alarm entries; the cap of 12782640 elements gives 12782640 * 168 =
/// 2147483520 bytes per pass.
/// </summary>
internal static void CEEAlarmDataArray_SerializeElements(
  CArchive* ar,
  CCndEvalData* pElements,
  int nCount)
{
  uint cbToCopy;
  uint nBytesToCopy;
  CCndEvalData* pObjPos;
  CCndEvalData* pObj;
  // A non-empty count requires a buffer.
  if (nCount != 0 && pElements == null)
    AfxThrowInvalidArgException();
  if ((*(int*) ((nint) ar + 24) & 1) == 0)
  {
    cbToCopy = (uint)nCount;
    if ((uint)nCount <= 0U)
      return;
    pObj = pElements;
    do
    {
      nBytesToCopy = cbToCopy < 12782640U ? (uint)(int)cbToCopy : 12782640U;
      uint nBytes = nBytesToCopy * 168U;
      CArchive_Write(ar, (void*)pObj, nBytes);
      cbToCopy -= nBytesToCopy;
      pObj = (CCndEvalData*)((int)nBytes + (nint)pObj);
    }
    while (cbToCopy > 0U);
  }
  else
  {
    cbToCopy = (uint)nCount;
    if ((uint)nCount <= 0U)
      return;
    pObjPos = pElements;
    while (true)
    {
      nBytesToCopy = cbToCopy < 12782640U ? (uint)(int)cbToCopy : 12782640U;
      uint nBytes = nBytesToCopy * 168U;
      uint cbNeededCopy = nBytes;
      if ((int)CArchive_Read(ar, (void*)pObjPos, cbNeededCopy) != (int)cbNeededCopy)
        break;
      cbToCopy -= nBytesToCopy;
      pObjPos = (CCndEvalData*)((int)nBytes + (nint)pObjPos);
      if (cbToCopy <= 0U)
        return;
    }
    AfxThrowArchiveException(3, null);
  }
}


/// <summary>
/// Drops the site data buffer: the pointer at offset 64 is passed to FreeDataBuffer only when the
/// byte at offset 72 is nonzero, otherwise it is just cleared. Either way pointer and size at
/// offset 68 end at zero, so a second call frees nothing.
/// </summary>
internal static void CFieldWizardSiteData_RemoveData(CFieldWizardSiteData* @this)
{
  try
  {
    uint uiData = (uint) *(int*) ((nint) @this + 64);
    if (uiData != 0U)
    {
      if (*(byte*) ((nint) @this + 72) != (byte) 0)
      {
        FreeDataBuffer(uiData);
        *(int*) ((nint) @this + 64) = 0;
      }
      else
        *(int*) ((nint) @this + 64) = 0;
    }
    *(int*) ((nint) @this + 68) = 0;
  }
  catch (Exception ex)
  {
    Logger.LogError(ex.ToString());
    throw;
  }
}

/// <summary>
/// Hands out the stored buffer pointer and size without copying; the memory stays with this object
/// and is released by RemoveData.
/// </summary>
internal static void CFieldWizardSiteData_GetData(CFieldWizardSiteData* @this, byte** ppuibData, uint* puiDataSize)
{
  try
  {
    *(int*) ppuibData = *(int*) ((nint) @this + 64);
    *(int*) puiDataSize = *(int*) ((nint) @this + 68);
  }
  catch (Exception ex)
  {
    Logger.LogError(ex.ToString());
    throw;
  }
}

/// <summary>
/// Copies the module-definition base part, two flag bytes and the file data block at offset 64,
/// then rebuilds both linked lists from the source node by node. Self-assignment returns the target
/// unchanged.
/// </summary>
internal static CFieldWizardNodeData* CFieldWizardNodeData_Assign(
  CFieldWizardNodeData* @this,
  CFieldWizardNodeData* cData)
{
  CFieldWizardNodeData* cfieldWizardNodeData;
  try
  {
    if ((nint) @this != (nint) cData)
    {
      CModuleDef_Assign((CModuleDef*) @this, (CModuleDef*) cData);
      *((byte*) @this + 4) = *((byte*) cData + 4);
      *((byte*) @this + 5) = *((byte*) cData + 5);
      CFieldWizardFileData_Assign((CFieldWizardFileData*) ((nint) @this + 64), (CFieldWizardFileData*) ((nint) cData + 64));
      CFieldWizardFileList* pDNSList = (CFieldWizardFileList*) ((nint) @this + 8);
      CFieldWizardFileList_RemoveAll(pDNSList);
      // The list at offset 8 keeps its head pointer 4 bytes in, hence source offset 12; each node
      // starts with its next pointer and carries its payload at node+8.
      __POSITION* pos = (__POSITION*) (*(int*) ((nint) cData + 12));
      while (pos != null)
      {
        CFieldWizardFileList.CNode* pNode = (CFieldWizardFileList.CNode*) pos;
        // The next pointer is taken before the payload is appended, so the target list receives
        // copies in source order.
        pos = (__POSITION*) (*(int*) pos);
        CFieldWizardFileList_AddTail(pDNSList, (CFieldWizardFileData*) ((nint) pNode + 8));
      }
      // System-procedure list at offset 36 with its head at 40; RemoveAll destroys the old entries
      // before copies are appended.
      CFieldWizardSysProList* pSysProList = (CFieldWizardSysProList*) ((nint) @this + 36);
      CFieldWizardSysProList_RemoveAll(pSysProList);
      __POSITION* pos1 = (__POSITION*) (*(int*) ((nint) cData + 40));
      while (pos1 != null)
      {
        CFieldWizardSysProList.CNode* pTempNode = (CFieldWizardSysProList.CNode*) pos1;
        pos1 = (__POSITION*) (*(int*) pos1);
        CFieldWizardSysProList_AddTail(pSysProList, (CFieldWizardSysProData*) ((nint) pTempNode + 8));
      }
      cfieldWizardNodeData = @this;
    }
    else
      cfieldWizardNodeData = @this;
  }
  catch (Exception ex)
  {
    Logger.LogError(ex.ToString());
    throw;
  }
  return cfieldWizardNodeData;
}

/// <summary>
/// Copies a flag byte, the two qualifier roots, another byte and the name string, then rebuilds the
/// file list at offset 20 from the source head at 24.
/// </summary>
internal static CFieldWizardSysProData* CFieldWizardSysProData_Assign(
  CFieldWizardSysProData* @this,
  CFieldWizardSysProData* cData)
{
  CFieldWizardSysProData* wizardSysProData;
  try
  {
    if ((nint) @this != (nint) cData)
    {
      *(byte*) @this = *(byte*) cData;
      // Qualifier roots copy the enum value behind the source handle into the target's own handle,
      // not the handle itself.
      PrimaryQualRoot_Assign((PrimaryQualRoot*) ((nint) @this + 4), (PrimaryQualRoot*) ((nint) cData + 4));
      SubQualRoot_Assign((SubQualRoot*) ((nint) @this + 8), (SubQualRoot*) ((nint) cData + 8));
      *((byte*) @this + 12) = *((byte*) cData + 12);
      CString_Assign((ATL.CString*) ((nint) @this + 16), (ATL.CString*) ((nint) cData + 16));
      CFieldWizardFileList* pDNSList = (CFieldWizardFileList*) ((nint) @this + 20);
      CFieldWizardFileList_RemoveAll(pDNSList);
      __POSITION* pos1 = (__POSITION*) (*(int*) ((nint) cData + 24));
      while (pos1 != null)
      {
        CFieldWizardFileList.CNode* pos = (CFieldWizardFileList.CNode*) pos1;
        pos1 = (__POSITION*) (*(int*) pos1);
        CFieldWizardFileList_AddTail(pDNSList, (CFieldWizardFileData*) ((nint) pos + 8));
      }
      wizardSysProData = @this;
    }
    else
      wizardSysProData = @this;
  }
  catch (Exception ex)
  {
    Logger.LogError(ex.ToString());
    throw;
  }
  return wizardSysProData;
}

/// <summary>
/// Zeroes all 16 bytes of file data: two ints, two shorts and a final int.
/// </summary>
internal static CFieldWizardFileData* CFieldWizardFileData_Construct(CFieldWizardFileData* @this)
{
  try
  {
    *(int*) @this = 0;
    *(int*) ((nint) @this + 4) = 0;
    *(short*) ((nint) @this + 8) = (short) 0;
    *(short*) ((nint) @this + 10) = (short) 0;
    *(int*) ((nint) @this + 12) = 0;
  }
  catch (Exception ex)
  {
    Logger.LogError(ex.ToString());
    throw;
  }
  return @this;
}

/// <summary>
/// Copy construction reuses Assign, since every field is a plain value.
/// </summary>
internal static CFieldWizardFileData* CFieldWizardFileData_CopyConstruct(
  CFieldWizardFileData* @this,
  CFieldWizardFileData* cData)
{
  try
  {
    CFieldWizardFileData_Assign(@this, cData);
  }
  catch (Exception ex)
  {
    Logger.LogError(ex.ToString());
    throw;
  }
  return @this;
}

/// <summary>
/// Holds only plain values, so there is nothing to release.
/// </summary>
internal static void CFieldWizardFileData_Destruct(CFieldWizardFileData* @this)
{
}

/// <summary>
/// Field-by-field copy of the 16-byte layout; self-assignment skips the copy but still returns the
/// target.
/// </summary>
internal static CFieldWizardFileData* CFieldWizardFileData_Assign(
  CFieldWizardFileData* @this,
  CFieldWizardFileData* cData)
{
  CFieldWizardFileData* wizardFileData;
  try
  {
    if ((nint) @this != (nint) cData)
    {
      *(int*) @this = *(int*) cData;
      *(int*) ((nint) @this + 4) = *(int*) ((nint) cData + 4);
      *(ushort*) ((nint) @this + 8) = *(ushort*) ((nint) cData + 8);
      *(ushort*) ((nint) @this + 10) = *(ushort*) ((nint) cData + 10);
      *(int*) ((nint) @this + 12) = *(int*) ((nint) cData + 12);
    }
    wizardFileData = @this;
  }
  catch (Exception ex)
  {
    Logger.LogError(ex.ToString());
    throw;
  }
  return wizardFileData;
}

/// <summary>
/// Reads the enum behind the source root's handle and makes it the target handle's object; boxing
/// creates a new object, so the two roots don't share one. The int at the start of each root is
/// taken as an allocated GCHandle value.
/// </summary>
internal static SubQualRoot* SubQualRoot_Assign(SubQualRoot* @this, SubQualRoot* r)
{
  LorsaNor.ENUM_SUB_QUAL subQual = SubQualRoot_GetValue(r);
  GCHandle handle = (GCHandle) new IntPtr(*(int*) @this);
  handle.Target = subQual;
  return @this;
}

/// <summary>
/// Replaces the handle's target with the given enum value, boxed.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static SubQualRoot* SubQualRoot_Assign(
  SubQualRoot* @this,
  LorsaNor.ENUM_SUB_QUAL newValue)
{
  GCHandle handle = (GCHandle) new IntPtr(*(int*) @this);
  handle.Target = newValue;
  return @this;
}

/// <summary>
/// Unboxes the enum stored behind the handle whose value is kept in the first int of the root.
/// </summary>
[SecuritySafeCritical]
internal static LorsaNor.ENUM_PRIMARY_QUAL PrimaryQualRoot_GetValue(
  PrimaryQualRoot* @this)
{
  GCHandle handle = (GCHandle) new IntPtr(*(int*) @this);
  return (LorsaNor.ENUM_PRIMARY_QUAL) handle.Target;
}

/// <summary>
/// Copies the primary qualifier value from one root's handle into the other's, as
/// SubQualRoot_Assign does.
/// </summary>
internal static PrimaryQualRoot* PrimaryQualRoot_Assign(PrimaryQualRoot* @this, PrimaryQualRoot* r)
{
  LorsaNor.ENUM_PRIMARY_QUAL primaryQual = PrimaryQualRoot_GetValue(r);
  GCHandle handle = (GCHandle) new IntPtr(*(int*) @this);
  handle.Target = primaryQual;
  return @this;
}

/// <summary>
/// Replaces the handle's target with the given primary qualifier, boxed.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static PrimaryQualRoot* PrimaryQualRoot_Assign(
  PrimaryQualRoot* @this,
  LorsaNor.ENUM_PRIMARY_QUAL newValue)
{
  GCHandle handle = (GCHandle) new IntPtr(*(int*) @this);
  handle.Target = newValue;
  return @this;
}

/// <summary>
/// Empties the list by zeroing the fields at offsets 4 through 16, head at 4 and tail at 8 among
/// them, then passes the block chain at offset 20 to FreeDataChain. No per-entry destructor runs
/// here, unlike the other two RemoveAll helpers.
/// </summary>
internal static void CFieldWizardFileList_RemoveAll(CFieldWizardFileList* @this)
{
  *(int*) ((nint) @this + 12) = 0;
  *(int*) ((nint) @this + 16) = 0;
  *(int*) ((nint) @this + 8) = 0;
  *(int*) ((nint) @this + 4) = 0;
  FreeDataChain(*(int*) ((nint) @this + 20));
  *(int*) ((nint) @this + 20) = 0;
}

/// <summary>
/// Returns the payload of the tail node (tail pointer at offset 8, payload 8 bytes into the node);
/// an empty list raises an invalid-argument exception.
/// </summary>
internal static CFieldWizardSysProData* CFieldWizardSysProList_GetTail(CFieldWizardSysProList* @this)
{
  uint rPosition = (uint) *(int*) ((nint) @this + 8);
  if (rPosition == 0U)
    AfxThrowInvalidArgException();
  return (CFieldWizardSysProData*) (rPosition + 8U);
}

/// <summary>
/// Walks from the head calling the destructor on each payload, then clears the list fields and
/// frees the blocks; destructors must run first, while the node memory still exists.
/// </summary>
internal static void CFieldWizardSysProList_RemoveAll(CFieldWizardSysProList* @this)
{
  CFieldWizardSysProList.CNode* itemPos = (CFieldWizardSysProList.CNode*) (*(int*) ((nint) @this + 4));
  while (itemPos != null)
  {
    CFieldWizardSysProData_Destruct((CFieldWizardSysProData*) ((nint) itemPos + 8));
    itemPos = (CFieldWizardSysProList.CNode*) (*(int*) itemPos);
  }
  *(int*) ((nint) @this + 12) = 0;
  *(int*) ((nint) @this + 16) = 0;
  *(int*) ((nint) @this + 8) = 0;
  *(int*) ((nint) @this + 4) = 0;
  FreeDataChain(*(int*) ((nint) @this + 20));
  *(int*) ((nint) @this + 20) = 0;
}

/// <summary>
/// Tail payload of the node list, found and checked as in the system-procedure list.
/// </summary>
internal static CFieldWizardNodeData* CFieldWizardNodeList_GetTail(CFieldWizardNodeList* @this)
{
  uint rPosition = (uint) *(int*) ((nint) @this + 8);
  if (rPosition == 0U)
    AfxThrowInvalidArgException();
  return (CFieldWizardNodeData*) (rPosition + 8U);
}

/// <summary>
/// Destroys each node payload from the head onward, then resets the fields and frees the block
/// chain.
/// </summary>
internal static void CFieldWizardNodeList_RemoveAll(CFieldWizardNodeList* @this)
{
  CFieldWizardNodeList.CNode* itemPos = (CFieldWizardNodeList.CNode*) (*(int*) ((nint) @this + 4));
  while (itemPos != null)
  {
    CFieldWizardNodeData_Destruct((CFieldWizardNodeData*) ((nint) itemPos + 8));
    itemPos = (CFieldWizardNodeList.CNode*) (*(int*) itemPos);
  }
  *(int*) ((nint) @this + 12) = 0;
  *(int*) ((nint) @this + 16) = 0;
  *(int*) ((nint) @this + 8) = 0;
  *(int*) ((nint) @this + 4) = 0;
  FreeDataChain(*(int*) ((nint) @this + 20));
  *(int*) ((nint) @this + 20) = 0;
}

/// <summary>
/// Raw block copy of 16-byte file data; the cap of 134217727 elements gives 134217727 * 16 =
/// 2147483632 bytes per pass.
/// </summary>
internal static void CFieldWizardFileData_SerializeElements(
  CArchive* ar,
  CFieldWizardFileData* pElements,
  int nCount)
{
  if (nCount != 0 && pElements == null)
    AfxThrowInvalidArgException();
  uint cbToCopy;
  uint nBytesToCopy;
  CFieldWizardFileData* pObjPos;
  CFieldWizardFileData* pObj;
  if ((*(int*) ((nint) ar + 24) & 1) == 0)
  {
        cbToCopy = (uint)nCount;
        if ((uint)nCount > 0U)
        {
            pObj = pElements;
            do
            {
            nBytesToCopy = cbToCopy < 134217727U ? (uint) (int) cbToCopy : 134217727U;
            uint nBytesCopy = (uint) ((int) nBytesToCopy * 16);
            CArchive_Write(ar, (void*) pObj, nBytesCopy);
            cbToCopy -= nBytesToCopy;
            pObj = (CFieldWizardFileData*) ((int) nBytesCopy + (nint) pObj);
            }
            while (cbToCopy > 0U);
        }
    }
    else
    {
        cbToCopy = (uint)nCount;
        if ((uint)nCount <= 0U)
            return;
        pObjPos = pElements;
        while (true)
        {
            nBytesToCopy = cbToCopy < 134217727U ? (uint)(int)cbToCopy : 134217727U;
            uint nBytesCopy = (uint)((int)nBytesToCopy * 16);
            uint cbNeededCopy = nBytesCopy;
            if ((int)CArchive_Read(ar, (void*)pObjPos, cbNeededCopy) != (int)cbNeededCopy)
                break;
            cbToCopy -= nBytesToCopy;
            pObjPos = (CFieldWizardFileData*)((int)nBytesCopy + (nint)pObjPos);
            if (cbToCopy <= 0U)
                return;
        }
    AfxThrowArchiveException(3, null);
  }
}

/// <summary>
/// Raw block copy of 48-byte entries; the cap of 44739242 elements gives 44739242 * 48 = 2147483616
/// bytes per pass.
/// </summary>
internal static void CFieldWizardSysProData_SerializeElements(
  CArchive* ar,
  CFieldWizardSysProData* pElements,
  int nCount)
{
  uint cbToCopy;
  uint nBytesToCopy;
  CFieldWizardSysProData* pObjPos;
  CFieldWizardSysProData* pObj;
  if (nCount != 0 && pElements == null)
    AfxThrowInvalidArgException();
  if ((*(int*) ((nint) ar + 24) & 1) == 0)
  {
        cbToCopy = (uint)nCount;
        if ((uint)nCount > 0U)
        {
            pObj = pElements;
            do
            {
            nBytesToCopy = cbToCopy < 44739242U ? (uint) (int) cbToCopy : 44739242U;
            uint nBytesCopy = (uint) ((int) nBytesToCopy * 48);
            CArchive_Write(ar, (void*) pObj, nBytesCopy);
            cbToCopy -= nBytesToCopy;
            pObj = (CFieldWizardSysProData*) ((int) nBytesCopy + (nint) pObj);
            }
            while (cbToCopy > 0U);
        }
    }
    else
    {
        cbToCopy = (uint)nCount;
        if ((uint)nCount <= 0U)
            return;
        pObjPos = pElements;
        while (true)
        {
            nBytesToCopy = cbToCopy < 44739242U ? (uint)(int)cbToCopy : 44739242U;
            uint nBytesCopy = (uint)((int)nBytesToCopy * 48);
            uint cbNeededCopy = nBytesCopy;
            if ((int)CArchive_Read(ar, (void*)pObjPos, cbNeededCopy) != (int)cbNeededCopy)
                break;
            cbToCopy -= nBytesToCopy;
            pObjPos = (CFieldWizardSysProData*)((int)nBytesCopy + (nint)pObjPos);
            if (cbToCopy <= 0U)
                return;
        }
    AfxThrowArchiveException(3, null);
  }
}

/// <summary>
/// Raw block copy of 80-byte entries; the cap of 26843545 elements gives 26843545 * 80 = 2147483600
/// bytes per pass.
/// </summary>
internal static void CFieldWizardNodeData_SerializeElements(
  CArchive* ar,
  CFieldWizardNodeData* pElements,
  int nCount)
{
  uint cbToCopy;
  uint nBytesToCopy;
  CFieldWizardNodeData* pObjPos;
  CFieldWizardNodeData* pObj;
  if (nCount != 0 && pElements == null)
    AfxThrowInvalidArgException();
  if ((*(int*) ((nint) ar + 24) & 1) == 0)
  {
        cbToCopy = (uint)nCount;
        if ((uint)nCount > 0U)
        {
            pObj = pElements;
            do
            {
            nBytesToCopy = cbToCopy < 26843545U ? (uint) (int) cbToCopy : 26843545U;
            uint nBytesCopy = (uint) ((int) nBytesToCopy * 80);
            CArchive_Write(ar, (void*) pObj, nBytesCopy);
            cbToCopy -= nBytesToCopy;
            pObj = (CFieldWizardNodeData*) ((int) nBytesCopy + (nint) pObj);
            }
            while (cbToCopy > 0U);
        }
    }
    else
    {
        cbToCopy = (uint)nCount;
        if ((uint)nCount <= 0U)
            return;
        pObjPos = pElements;
        while (true)
        {
            nBytesToCopy = cbToCopy < 26843545U ? (uint)(int)cbToCopy : 26843545U;
            uint nBytesCopy = (uint)((int)nBytesToCopy * 80);
            uint cbNeededCopy = nBytesCopy;
            if ((int)CArchive_Read(ar, (void*)pObjPos, cbNeededCopy) != (int)cbNeededCopy)
                break;
            cbToCopy -= nBytesToCopy;
            pObjPos = (CFieldWizardNodeData*)((int)nBytesCopy + (nint)pObjPos);
            if (cbToCopy <= 0U)
                return;
        }
        AfxThrowArchiveException(3, null);
  }
}

/// <summary>
/// Allocates 2776 bytes and copy-constructs a new object from pSysProc, returned as a base pointer.
/// flag becomes true only after the copy constructor returns, so if it throws the finally block
/// frees the block; a null allocation yields null.
/// </summary>
internal static CSysProc* CAOMSysProc_Create(CAOMSysProc* pSysProc)
{
  CAOMSysProc* pNew = (CAOMSysProc*) @new(2776U);
  bool flag = false;
  CAOMSysProc* cAomSysProc1;
  try
  {
    if (pNew != null)
    {
      cAomSysProc1 = CAOMSysProc_CopyConstruct(pNew, pSysProc);
      flag = true;
    }
    else
    {
      cAomSysProc1 = null;
      flag = true;
    }
  }
  finally
  {
    if (!flag)
      delete((void*) pNew, 2776U);
  }
  return (CSysProc*) cAomSysProc1;
}

/// <summary>
/// Copies the sensor base part through CSensorSysProc_Assign, then the members from offset 2712
/// onward: strings, doubles, an int, two flag bytes, calibration data and a sub-qualifier root.
/// </summary>
internal static CAOMSysProc* CAOMSysProc_Assign(
  CAOMSysProc* @this,
  CAOMSysProc* param0)
{
  CSensorSysProc_Assign((CSensorSysProc*) @this, (CSensorSysProc*) param0);
  CString_Assign((ATL.CString*) ((nint) @this + 2712), (ATL.CString*) ((nint) param0 + 2712));
  *(double*) ((nint) @this + 2720) = *(double*) ((nint) param0 + 2720);
  *(double*) ((nint) @this + 2728) = *(double*) ((nint) param0 + 2728);
  *(int*) ((nint) @this + 2736) = *(int*) ((nint) param0 + 2736);
  *(double*) ((nint) @this + 2744) = *(double*) ((nint) param0 + 2744);
  *((byte*) @this + 2752) = *((byte*) param0 + 2752);
  *((byte*) @this + 2753) = *((byte*) param0 + 2753);
  CString_Assign((ATL.CString*) ((nint) @this + 2756), (ATL.CString*) ((nint) param0 + 2756));
  CString_Assign((ATL.CString*) ((nint) @this + 2760), (ATL.CString*) ((nint) param0 + 2760));
  CCalibrationData_Assign((CCalibrationData*) ((nint) @this + 2764), (CCalibrationData*) ((nint) param0 + 2764));
  SubQualRoot_Assign((SubQualRoot*) ((nint) @this + 2768), (SubQualRoot*) ((nint) param0 + 2768));
  return @this;
}

/// <summary>
/// Same member copy as CAOMSysProc_Assign, differing only in using the base part's virtual
/// assignment.
/// </summary>
internal static CAOMSysProc* CAOMSysProc_AssignVirtual(
  CAOMSysProc* @this,
  CAOMSysProc* r)
{
  CSensorSysProc_AssignVirtual((CSensorSysProc*) @this, (CSensorSysProc*) r);
  CString_Assign((ATL.CString*) ((nint) @this + 2712), (ATL.CString*) ((nint) r + 2712));
  *(double*) ((nint) @this + 2720) = *(double*) ((nint) r + 2720);
  *(double*) ((nint) @this + 2728) = *(double*) ((nint) r + 2728);
  *(int*) ((nint) @this + 2736) = *(int*) ((nint) r + 2736);
  *(double*) ((nint) @this + 2744) = *(double*) ((nint) r + 2744);
  *((byte*) @this + 2752) = *((byte*) r + 2752);
  *((byte*) @this + 2753) = *((byte*) r + 2753);
  CString_Assign((ATL.CString*) ((nint) @this + 2756), (ATL.CString*) ((nint) r + 2756));
  CString_Assign((ATL.CString*) ((nint) @this + 2760), (ATL.CString*) ((nint) r + 2760));
  CCalibrationData_Assign((CCalibrationData*) ((nint) @this + 2764), (CCalibrationData*) ((nint) r + 2764));
  SubQualRoot_Assign((SubQualRoot*) ((nint) @this + 2768), (SubQualRoot*) ((nint) r + 2768));
  return @this;
}

/// <summary>
/// Same allocate-then-copy pattern with a 400-byte block; the block is freed if the copy
/// constructor throws.
/// </summary>
internal static CSysProc* CConsoleSysProc_Create(CConsoleSysProc* pSysProc)
{
  CConsoleSysProc* pNew = (CConsoleSysProc*) @new(400U);
  bool flag = false;
  CConsoleSysProc* consoleSysProc1;
  try
  {
    if (pNew != null)
    {
      consoleSysProc1 = CConsoleSysProc_CopyConstruct(pNew, pSysProc);
      flag = true;
    }
    else
    {
      consoleSysProc1 = null;
      flag = true;
    }
  }
  finally
  {
    if (!flag)
      delete((void*) pNew, 400U);
  }
  return (CSysProc*) consoleSysProc1;
}

/// <summary>
/// Same allocate-then-copy pattern with a 5544-byte block.
/// </summary>
internal static CSysProc* CDataStoreSysProc_Create(CDataStoreSysProc* pSysProc)
{
  CDataStoreSysProc* pNew = (CDataStoreSysProc*) @new(5544U);
  bool flag = false;
  CDataStoreSysProc* dataStoreSysProc1;
  try
  {
    if (pNew != null)
    {
      dataStoreSysProc1 = CDataStoreSysProc_CopyConstruct(pNew, pSysProc);
      flag = true;
    }
    else
    {
      dataStoreSysProc1 = null;
      flag = true;
    }
  }
  finally
  {
    if (!flag)
      delete((void*) pNew, 5544U);
  }
  return (CSysProc*) dataStoreSysProc1;
}

/// <summary>
/// Returns a pointer into the object at offset 5416, not a copy.
/// </summary>
internal static COmegaFileID* CDataStoreSysProc_GetMemberValues(CDataStoreSysProc* @this)
{
  return (COmegaFileID*) ((nint) @this + 5416);
}

/// <summary>
/// Copies the base via CSysProc_Assign, then the alarm data at offset 368 and the flag byte at 528.
/// </summary>
internal static CDOAlarmsSysProc* CDOAlarmsSysProc_Assign(
  CDOAlarmsSysProc* @this,
  CDOAlarmsSysProc* param0)
{
  CSysProc_Assign((CSysProc*) @this, (CSysProc*) param0);
  COmegaAlarmData_Assign((COmegaAlarmData*) ((nint) @this + 368), (COmegaAlarmData*) ((nint) param0 + 368));
  *((byte*) @this + 528) = *((byte*) param0 + 528);
  return @this;
}

/// <summary>
/// Same member copy, using the base part's virtual assignment instead.
/// </summary>
internal static CDOAlarmsSysProc* CDOAlarmsSysProc_AssignVirtual(
  CDOAlarmsSysProc* @this,
  CDOAlarmsSysProc* param0)
{
  CSysProc_AssignVirtual((CSysProc*) @this, (CSysProc*) param0);
  COmegaAlarmData_Assign((COmegaAlarmData*) ((nint) @this + 368), (COmegaAlarmData*) ((nint) param0 + 368));
  *((byte*) @this + 528) = *((byte*) param0 + 528);
  return @this;
}

/// <summary>
/// Reads the byte at offset 4; any nonzero value counts as true, and the result is marshalled as
/// one byte.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static bool CPhoneNumber_GetIsDialingString(CPhoneNumber* @this)
{
  return *((byte*) @this + 4) != 0;
}


/// <summary>
/// Stores the flag as a single byte at offset 4, where the getter reads it.
/// </summary>
internal static void CPhoneNumber_SetIsDialingString(
  CPhoneNumber* @this,
  [MarshalAs(UnmanagedType.U1)] bool bIsDialString)
{
  *(bool*) ((nint) @this + 4) = bIsDialString;
}

/// <summary>
/// The phone number's storage begins with its string, so destroying it destroys the CString at
/// offset 0.
/// </summary>
internal static void CPhoneNumber_Destruct(CPhoneNumber* @this)
{
  CString_Destruct((ATL.CString*) @this);
}


/// <summary>
/// Each of these wrapper types is a single CString at offset 0; Destruct releases it and Assign
/// copies it.
/// </summary>
internal static void CRetryTime_Destruct(CRetryTime* @this)
{
  CString_Destruct((ATL.CString*) @this);
}


internal static CRetryTime* CRetryTime_Assign(CRetryTime* @this, CRetryTime* param0)
{
  CString_CopyAssign((ATL.CString*) @this, (ATL.CString*) param0);
  return @this;
}

internal static void CRetryLimit_Destruct(CRetryLimit* @this)
{
  CString_Destruct((ATL.CString*) @this);
}

internal static CRetryLimit* CRetryLimit_Assign(CRetryLimit* @this, CRetryLimit* param0)
{
  CString_CopyAssign((ATL.CString*) @this, (ATL.CString*) param0);
  return @this;
}

internal static void CNotifyMode_Destruct(CNotifyMode* @this)
{
  CString_Destruct((ATL.CString*) @this);
}

internal static CNotifyMode* CNotifyMode_Assign(CNotifyMode* @this, CNotifyMode* param0)
{
  CString_CopyAssign((ATL.CString*) @this, (ATL.CString*) param0);
  return @this;
}

internal static void CComBits_Destruct(CComBits* @this)
{
  CString_Destruct((ATL.CString*) @this);
}

internal static CComBits* CComBits_Assign(CComBits* @this, CComBits* param0)
{
  CString_CopyAssign((ATL.CString*) @this, (ATL.CString*) param0);
  return @this;
}

internal static void CComParity_Destruct(CComParity* @this)
{
  CString_Destruct((ATL.CString*) @this);
}

internal static CComParity* CComParity_Assign(CComParity* @this, CComParity* param0)
{
  CString_CopyAssign((ATL.CString*) @this, (ATL.CString*) param0);
  return @this;
}

internal static void CComStop_Destruct(CComStop* @this)
{
  CString_Destruct((ATL.CString*) @this);
}

internal static CComStop* CComStop_Assign(CComStop* @this, CComStop* param0)
{
  CString_CopyAssign((ATL.CString*) @this, (ATL.CString*) param0);
  return @this;
}

internal static void CTapID_Destruct(CTapID* @this)
{
  CString_Destruct((ATL.CString*) @this);
}

internal static CTapID* CTapID_Assign(CTapID* @this, CTapID* param0)
{
  CString_CopyAssign((ATL.CString*) @this, (ATL.CString*) param0);
  return @this;
}

internal static void CPassword_Destruct(CPassword* @this)
{
  CString_Destruct((ATL.CString*) @this);
}

internal static CPassword* CPassword_Assign(CPassword* @this, CPassword* param0)
{
  CString_CopyAssign((ATL.CString*) @this, (ATL.CString*) param0);
  return @this;
}

/// <summary>
/// Reads the int at offset 4 and casts it to ALARM_TYPE without a range check.
/// </summary>
internal static ALARM_TYPE CNotificationProc_GetAlarmType(CNotificationProc* @this)
{
  return (ALARM_TYPE) *(int*) ((nint) @this + 4);
}
}
