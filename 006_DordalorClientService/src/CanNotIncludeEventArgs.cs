/*
 * Pairs a sync path with a flag saying whether inclusion was mandatory. The private setters mean
 * both values are assigned only in the constructor.
 */
using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Service
{
    public class CanNotIncludeEventArgs
    {
        public CanNotIncludeEventArgs(SyncPath syncPath, Boolean mandatory)
        {
            this.SyncPath = syncPath;
            this.Mandatory = mandatory;
        }

        public Boolean Mandatory { get; private set; }

        public SyncPath SyncPath { get; private set; }
    }
}
