/*
 * Defines the event arguments and the publisher used to report progress while a resolution runs: a
 * running count of stages, a per-step progress value, and a notice of the step now under way with
 * its site, module and info strings. Callers attach handlers to the three events on one
 * ConnectionProgress instance, and the working code calls the matching On methods, each of which
 * raises its event only if a handler is attached.
 */
using System;

namespace ConfigManagementCommonCSLib
{
  #region Enums

  /// <summary>
  /// Values are set explicitly from 0 to 7, so an integer stored or compared elsewhere keeps its
  /// meaning even if the members are reordered.
  /// </summary>
  public enum EnumResolutionStep
  {
    DISCOVERY = 0,
    ROUTERS = 1,
    SYS_PROCS = 2,
    ADDRESS_CONFLICT = 3,
    SITE_CONFLICT = 4,
    DB_STORE = 5,
    STEP_DETERMINE_VIRTUAL_STACK = 6,
    STEP_SYNCHRONIZE_VIRTUAL = 7
  }

  #endregion

  public class ResolutionProgressEventArgs : EventArgs
  {
    private int resolutionProgress_;

    public ResolutionProgressEventArgs(int resolutionProgress)
    {
      resolutionProgress_ = resolutionProgress;
    }
    public int ResolutionProgress { get { return resolutionProgress_; } }
  }

  public class StepProgressEventArgs : EventArgs
  {
    private int stepProgress_;

    public StepProgressEventArgs(int stepProgress)
    {
      stepProgress_ = stepProgress;
    }
    public int StepProgress { get { return stepProgress_; } }
  }

  public class ResolutionStepEventArgs : EventArgs
  {
    private string site_;
    private string module_;
    private string info_;
    private EnumResolutionStep resolutionStep_;

    public ResolutionStepEventArgs(string site, string module, string info, EnumResolutionStep resolutionStep)
    {
      site_ = site;
      module_ = module;
      info_ = info;
      resolutionStep_ = resolutionStep;
    }

    public EnumResolutionStep ResolutionStep { get { return resolutionStep_; } }
    public string Site { get { return site_; } }
    public string Module { get { return module_; } }
    public string Info { get { return info_; } }
  }

  /**
   * Progress event handlers.
   */

  public class ConnectionProgress
  {
    /**
     * Called with an integer from 0 up to 8.
     */
    public delegate void ResolutionProgressEventHandler(object sender, ResolutionProgressEventArgs e);
    /// <summary>
    /// The next value to report starts at 0, is never reset, and advances by one for each
    /// ResolutionProgress event that is raised.
    /// </summary>
    private int resolutionProgress_ = 0;
    public event ResolutionProgressEventHandler ResolutionProgress;
    public virtual void OnResolutionProgress()
    {
      if (ResolutionProgress != null) {
        // The post-increment sends the current count and then advances it, so the first raise
        // sends 0 and the second sends 1; when no handler is attached, the count does not move.
        ResolutionProgress(this, new ResolutionProgressEventArgs(resolutionProgress_++));
      }
    }
    /**
     * Called progressively from 0 to 100 overall at each step of the resolution process.
     */
    public delegate void StepProgressEventHandler(object sender, StepProgressEventArgs e);
    public event StepProgressEventHandler StepProgress;
    /// <summary>
    /// The stepProgress value is passed through unchanged with no range check, so keeping it within
    /// 0 to 100 is up to the caller.
    /// </summary>
    public virtual void OnStepProgress(int stepProgress)
    {
      if (StepProgress != null) {
        StepProgress(this, new StepProgressEventArgs(stepProgress));
      }
    }
    /**
     * Called anytime the resolution step changes
     */
    public delegate void ResolutionStepEventHandler(object sender, ResolutionStepEventArgs e);
    public event ResolutionStepEventHandler ResolutionStep;
    /// <summary>
    /// The four arguments are wrapped in a new ResolutionStepEventArgs exactly as given, and null
    /// strings are not replaced.
    /// </summary>
    public virtual void OnResolutionStep(string site, string module, string info, EnumResolutionStep resolutionStep)
    {
      if (ResolutionStep != null) {
        ResolutionStep(this, new ResolutionStepEventArgs(site, module, info, resolutionStep));
      }
    }
  }
}
