/*
 * Assigns one DDP response to another: the base response members, then the file-ID member at
 * offset 20 through COmegaFileID's own assignment.
 */
using System;
using ATL;

namespace NetSvr
{
  unsafe partial struct CRequestDDPRsp
  {

    #region Copy Constructor Related Functions

    public static CRequestDDPRsp* operatorAssign(CRequestDDPRsp* b, CRequestDDPRsp* l)
    {

      //start with the base class members
      COmegaRsp.operatorAssign((COmegaRsp*)b, (COmegaRsp*)l);

      // Copy the privates
      COmegaFileID.operatorAssign((COmegaFileID*)((nint)b + 20), (COmegaFileID*)((nint)l + 20));
      // Returns the destination for chaining.
      return b;
    }

    #endregion //copy related functions
  }
}
