/*
 * Assigns one SysPro info response to another. It copies the base members and six bytes at 20 to
 * 25, then a SysProLink at 28 and an Omega address at 32 through their own assignments. Next come
 * single bytes and a ushort from 36 to 45, four file IDs, and a 38-byte run from 112.
 */
using System;
using ATL;
namespace NetSvr
{
  unsafe partial struct CRequestSysProInfoRsp
  {
    public static CRequestSysProInfoRsp* operatorAssign(CRequestSysProInfoRsp* b, CRequestSysProInfoRsp* l)
    {
      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      *(byte*)((nint)b + 20) = *(byte*)((nint)l + 20);
      *(byte*)((nint)b + 21) = *(byte*)((nint)l + 21);
      *(byte*)((nint)b + 22) = *(byte*)((nint)l + 22);
      *(byte*)((nint)b + 23) = *(byte*)((nint)l + 23);
      *(byte*)((nint)b + 24) = *(byte*)((nint)l + 24);
      *(byte*)((nint)b + 25) = *(byte*)((nint)l + 25);

      SysProLinkStruct.operatorAssign((SysProLinkStruct*)((nint)b + 28), (SysProLinkStruct*)((nint)l + 28));

      COmegaAddress.operatorAssign((COmegaAddress*)((nint)b + 32), (COmegaAddress*)((nint)l + 32));
      *(byte*)((nint)b + 36) = *(byte*)((nint)l + 36);
      *(byte*)((nint)b + 37) = *(byte*)((nint)l + 37);

      *(byte*)((nint)b + 38) = *(byte*)((nint)l + 38);
      *(byte*)((nint)b + 39) = *(byte*)((nint)l + 39);

      *(byte*)((nint)b + 40) = *(byte*)((nint)l + 40);
      *(ushort*)((nint)b + 42) = *(ushort*)((nint)l + 42);

      *(byte*)((nint)b + 44) = *(byte*)((nint)l + 44);
      *(byte*)((nint)b + 45) = *(byte*)((nint)l + 45);

      // The file IDs lie 16 bytes apart, at 48, 64, 80 and 96, and each is copied through
      // COmegaFileID's assignment.
      COmegaFileID.operatorAssign((COmegaFileID*)((nint)b + 48), (COmegaFileID*)((nint)l + 48));
      COmegaFileID.operatorAssign((COmegaFileID*)((nint)b + 64), (COmegaFileID*)((nint)l + 64));
      COmegaFileID.operatorAssign((COmegaFileID*)((nint)b + 80), (COmegaFileID*)((nint)l + 80));
      COmegaFileID.operatorAssign((COmegaFileID*)((nint)b + 96), (COmegaFileID*)((nint)l + 96));

      // Copies bytes 112 through 149 one at a time.
      for (int i = 0; i < 38; i++)
        *(byte*)((nint)b + 112 + i) = *(byte*)((nint)l + 112 + i);

      return b;
    }
  }
}
