/*
 * Exception that records why a sync path could not be marked as favorite: a reason value, the path
 * and the matching exclusion rule strings. The constructor joins the rules with "; " into the
 * message, so a null rules sequence throws before the fields are set. GetUserFiendlyMessage hands
 * its work to the reason's own method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive;

public class CanNotFavoriteException : Exception
{
    #region Fields

    private readonly CanNotFavoriteReason reason;
    private readonly SyncPath syncPath;
    private readonly IEnumerable<string> rules;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// The message always mentions exclusion rules, whatever reason is passed.
    /// </summary>
    public CanNotFavoriteException(CanNotFavoriteReason reason, SyncPath syncPath, IEnumerable<string> rules) : 
        base($"Can not mark shortcut {syncPath} as favorite because of exclusion rules: {string.Join("; ", rules.ToArray())}.")   
    {
        this.reason = reason;
        this.syncPath = syncPath;
        this.rules = rules;
    }
    #endregion

    #region Properties

    public CanNotFavoriteReason Reason
    {
        get
        {
            return this.reason;
        }
    }

    public SyncPath SyncPath
    {
        get
        {
            return this.syncPath;
        }
    }

    public IEnumerable<string> Rules
    {
        get
        {
            return rules;
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Uses the path passed as the argument, not the stored SyncPath.
    /// </summary>
    public string GetUserFiendlyMessage(SyncPath syncPath)
    {
        return this.Reason.GetUserFiendlyMessage(syncPath);
    }

    #endregion Methods
}
