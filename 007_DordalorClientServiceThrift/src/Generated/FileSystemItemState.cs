/**
 * Generated from idl/Client.Service.thrift by idl/gen.py; edit the .thrift file, not this one.
 */
using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dordalor.Client.Service.Thrift.Generated
{
  [System.Serializable]
  public partial class FileSystemItemState : TBase
  {
    /// <summary>
    /// Nineteen flags carry wire IDs 1 to 19 in declaration order. The ID in each Read case must
    /// match the ID in the matching Write block, or a value lands in the wrong property on the
    /// other side.
    /// </summary>
    private bool _Mapped;
    private bool _Contained;
    private bool _Excluded;
    private bool _Synchronizing;
    private bool _Synchronized;
    private bool _Shared;
    private bool _ExcludedExactly;
    private bool _ImplicitlyMapped;
    private bool _LocalSyncPoint;
    private bool _CloudSyncPoint;
    private bool _Favorite;
    private bool _InCloud;
    private bool _FavoriteInherited;
    private bool _DLPProtected;
    private bool _Folder;
    private bool _MetadataNotLoaded;
    private bool _Locked;
    private bool _AVSProtected;
    private bool _AVSAndDLPProtected;

    public bool Mapped
    {
      // The getter ignores the flag, so an unset property reads as false, the same as one
      // explicitly set to false.
      get
      {
        return _Mapped;
      }
      // A bool cannot be null, so the flag alone decides whether the field is sent. Setting false
      // still marks it set and sends false.
      set
      {
        __isset.Mapped = true;
        this._Mapped = value;
      }
    }

    public bool Contained
    {
      get
      {
        return _Contained;
      }
      set
      {
        __isset.Contained = true;
        this._Contained = value;
      }
    }

    public bool Excluded
    {
      get
      {
        return _Excluded;
      }
      set
      {
        __isset.Excluded = true;
        this._Excluded = value;
      }
    }

    public bool Synchronizing
    {
      get
      {
        return _Synchronizing;
      }
      set
      {
        __isset.Synchronizing = true;
        this._Synchronizing = value;
      }
    }

    public bool Synchronized
    {
      get
      {
        return _Synchronized;
      }
      set
      {
        __isset.Synchronized = true;
        this._Synchronized = value;
      }
    }

    public bool Shared
    {
      get
      {
        return _Shared;
      }
      set
      {
        __isset.Shared = true;
        this._Shared = value;
      }
    }

    public bool ExcludedExactly
    {
      get
      {
        return _ExcludedExactly;
      }
      set
      {
        __isset.ExcludedExactly = true;
        this._ExcludedExactly = value;
      }
    }

    public bool ImplicitlyMapped
    {
      get
      {
        return _ImplicitlyMapped;
      }
      set
      {
        __isset.ImplicitlyMapped = true;
        this._ImplicitlyMapped = value;
      }
    }

    public bool LocalSyncPoint
    {
      get
      {
        return _LocalSyncPoint;
      }
      set
      {
        __isset.LocalSyncPoint = true;
        this._LocalSyncPoint = value;
      }
    }

    public bool CloudSyncPoint
    {
      get
      {
        return _CloudSyncPoint;
      }
      set
      {
        __isset.CloudSyncPoint = true;
        this._CloudSyncPoint = value;
      }
    }

    public bool Favorite
    {
      get
      {
        return _Favorite;
      }
      set
      {
        __isset.Favorite = true;
        this._Favorite = value;
      }
    }

    public bool InCloud
    {
      get
      {
        return _InCloud;
      }
      set
      {
        __isset.InCloud = true;
        this._InCloud = value;
      }
    }

    public bool FavoriteInherited
    {
      get
      {
        return _FavoriteInherited;
      }
      set
      {
        __isset.FavoriteInherited = true;
        this._FavoriteInherited = value;
      }
    }

    public bool DLPProtected
    {
      get
      {
        return _DLPProtected;
      }
      set
      {
        __isset.DLPProtected = true;
        this._DLPProtected = value;
      }
    }

    public bool Folder
    {
      get
      {
        return _Folder;
      }
      set
      {
        __isset.Folder = true;
        this._Folder = value;
      }
    }

    public bool MetadataNotLoaded
    {
      get
      {
        return _MetadataNotLoaded;
      }
      set
      {
        __isset.MetadataNotLoaded = true;
        this._MetadataNotLoaded = value;
      }
    }

    public bool Locked
    {
      get
      {
        return _Locked;
      }
      set
      {
        __isset.Locked = true;
        this._Locked = value;
      }
    }

    public bool AVSProtected
    {
      get
      {
        return _AVSProtected;
      }
      set
      {
        __isset.AVSProtected = true;
        this._AVSProtected = value;
      }
    }

    /// <summary>
    /// This value is read and written on its own. Nothing here keeps it consistent with
    /// AVSProtected or DLPProtected.
    /// </summary>
    public bool AVSAndDLPProtected
    {
      get
      {
        return _AVSAndDLPProtected;
      }
      set
      {
        __isset.AVSAndDLPProtected = true;
        this._AVSAndDLPProtected = value;
      }
    }


    /// <summary>
    /// Every flag starts false on a new instance. An untouched instance writes an empty struct, and
    /// a reader then sees every property false with every flag false. Only the flag tells "sent as
    /// false" apart from "absent".
    /// </summary>
    [System.Serializable]
    public struct Isset
    {
      public bool Mapped;
      public bool Contained;
      public bool Excluded;
      public bool Synchronizing;
      public bool Synchronized;
      public bool Shared;
      public bool ExcludedExactly;
      public bool ImplicitlyMapped;
      public bool LocalSyncPoint;
      public bool CloudSyncPoint;
      public bool Favorite;
      public bool InCloud;
      public bool FavoriteInherited;
      public bool DLPProtected;
      public bool Folder;
      public bool MetadataNotLoaded;
      public bool Locked;
      public bool AVSProtected;
      public bool AVSAndDLPProtected;
    }
    public Isset __isset;

    public FileSystemItemState() {
    }

    public void Read (TProtocol iprot)
    {
      // Paired with the decrement in finally, so an exception from a bad field still rebalances
      // the depth count.
      iprot.IncrementRecursionDepth();
      try
      {
        TField field;
        // Nothing is cleared first. On a reused instance, properties and flags not present in this
        // stream keep their earlier values.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) {
            break;
          }
          switch (field.ID)
          {
            case 1:
              // Only TType.Bool is accepted. If ID 1 arrives as any other type it is skipped, and
              // Mapped keeps its prior value and flag.
              if (field.Type == TType.Bool) {
                Mapped = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.Bool) {
                Contained = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Bool) {
                Excluded = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Bool) {
                Synchronizing = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 5:
              if (field.Type == TType.Bool) {
                Synchronized = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 6:
              if (field.Type == TType.Bool) {
                Shared = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 7:
              if (field.Type == TType.Bool) {
                ExcludedExactly = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 8:
              if (field.Type == TType.Bool) {
                ImplicitlyMapped = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 9:
              if (field.Type == TType.Bool) {
                LocalSyncPoint = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 10:
              if (field.Type == TType.Bool) {
                CloudSyncPoint = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 11:
              if (field.Type == TType.Bool) {
                Favorite = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 12:
              if (field.Type == TType.Bool) {
                InCloud = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 13:
              if (field.Type == TType.Bool) {
                FavoriteInherited = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 14:
              if (field.Type == TType.Bool) {
                DLPProtected = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 15:
              if (field.Type == TType.Bool) {
                Folder = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 16:
              if (field.Type == TType.Bool) {
                MetadataNotLoaded = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 17:
              if (field.Type == TType.Bool) {
                Locked = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 18:
              if (field.Type == TType.Bool) {
                AVSProtected = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 19:
              if (field.Type == TType.Bool) {
                AVSAndDLPProtected = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            // IDs outside 1 to 19, such as 20, are skipped rather than rejected.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }
      finally
      {
        iprot.DecrementRecursionDepth();
      }
    }

    public void Write(TProtocol oprot)
    {
      oprot.IncrementRecursionDepth();
      try
      {
        TStruct struc = new TStruct("FileSystemItemState");
        oprot.WriteStructBegin(struc);
        // One TField is reused for every field. Each block must overwrite name, type and ID before
        // WriteFieldBegin, or it inherits the previous field's values.
        TField field = new TField();
        // Unlike the string fields elsewhere, there is no null test here; only the flag gates
        // output. Fields go out in ascending ID order.
        if (__isset.Mapped) {
          field.Name = "Mapped";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Mapped);
          oprot.WriteFieldEnd();
        }
        if (__isset.Contained) {
          field.Name = "Contained";
          field.Type = TType.Bool;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Contained);
          oprot.WriteFieldEnd();
        }
        if (__isset.Excluded) {
          field.Name = "Excluded";
          field.Type = TType.Bool;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Excluded);
          oprot.WriteFieldEnd();
        }
        if (__isset.Synchronizing) {
          field.Name = "Synchronizing";
          field.Type = TType.Bool;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Synchronizing);
          oprot.WriteFieldEnd();
        }
        if (__isset.Synchronized) {
          field.Name = "Synchronized";
          field.Type = TType.Bool;
          field.ID = 5;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Synchronized);
          oprot.WriteFieldEnd();
        }
        if (__isset.Shared) {
          field.Name = "Shared";
          field.Type = TType.Bool;
          field.ID = 6;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Shared);
          oprot.WriteFieldEnd();
        }
        if (__isset.ExcludedExactly) {
          field.Name = "ExcludedExactly";
          field.Type = TType.Bool;
          field.ID = 7;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ExcludedExactly);
          oprot.WriteFieldEnd();
        }
        if (__isset.ImplicitlyMapped) {
          field.Name = "ImplicitlyMapped";
          field.Type = TType.Bool;
          field.ID = 8;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ImplicitlyMapped);
          oprot.WriteFieldEnd();
        }
        if (__isset.LocalSyncPoint) {
          field.Name = "LocalSyncPoint";
          field.Type = TType.Bool;
          field.ID = 9;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(LocalSyncPoint);
          oprot.WriteFieldEnd();
        }
        if (__isset.CloudSyncPoint) {
          field.Name = "CloudSyncPoint";
          field.Type = TType.Bool;
          field.ID = 10;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(CloudSyncPoint);
          oprot.WriteFieldEnd();
        }
        if (__isset.Favorite) {
          field.Name = "Favorite";
          field.Type = TType.Bool;
          field.ID = 11;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Favorite);
          oprot.WriteFieldEnd();
        }
        if (__isset.InCloud) {
          field.Name = "InCloud";
          field.Type = TType.Bool;
          field.ID = 12;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(InCloud);
          oprot.WriteFieldEnd();
        }
        if (__isset.FavoriteInherited) {
          field.Name = "FavoriteInherited";
          field.Type = TType.Bool;
          field.ID = 13;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(FavoriteInherited);
          oprot.WriteFieldEnd();
        }
        if (__isset.DLPProtected) {
          field.Name = "DLPProtected";
          field.Type = TType.Bool;
          field.ID = 14;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(DLPProtected);
          oprot.WriteFieldEnd();
        }
        if (__isset.Folder) {
          field.Name = "Folder";
          field.Type = TType.Bool;
          field.ID = 15;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Folder);
          oprot.WriteFieldEnd();
        }
        if (__isset.MetadataNotLoaded) {
          field.Name = "MetadataNotLoaded";
          field.Type = TType.Bool;
          field.ID = 16;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(MetadataNotLoaded);
          oprot.WriteFieldEnd();
        }
        if (__isset.Locked) {
          field.Name = "Locked";
          field.Type = TType.Bool;
          field.ID = 17;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Locked);
          oprot.WriteFieldEnd();
        }
        if (__isset.AVSProtected) {
          field.Name = "AVSProtected";
          field.Type = TType.Bool;
          field.ID = 18;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(AVSProtected);
          oprot.WriteFieldEnd();
        }
        if (__isset.AVSAndDLPProtected) {
          field.Name = "AVSAndDLPProtected";
          field.Type = TType.Bool;
          field.ID = 19;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(AVSAndDLPProtected);
          oprot.WriteFieldEnd();
        }
        // The Stop marker is what ends the reader's loop. Without it the reader would take the
        // bytes that follow as more fields.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }
      finally
      {
        oprot.DecrementRecursionDepth();
      }
    }

    public override string ToString()
    {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("FileSystemItemState(");
      // __first suppresses the separator before the first printed field. With no flags set, the
      // result is "FileSystemItemState()".
      bool __first = true;
      if (__isset.Mapped) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Mapped: ");
        // StringBuilder.Append(bool) writes "True" or "False". A state with only Mapped true and
        // Folder false set prints "FileSystemItemState(Mapped: True, Folder: False)".
        __sb.Append(Mapped);
      }
      if (__isset.Contained) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Contained: ");
        __sb.Append(Contained);
      }
      if (__isset.Excluded) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Excluded: ");
        __sb.Append(Excluded);
      }
      if (__isset.Synchronizing) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Synchronizing: ");
        __sb.Append(Synchronizing);
      }
      if (__isset.Synchronized) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Synchronized: ");
        __sb.Append(Synchronized);
      }
      if (__isset.Shared) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Shared: ");
        __sb.Append(Shared);
      }
      if (__isset.ExcludedExactly) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExcludedExactly: ");
        __sb.Append(ExcludedExactly);
      }
      if (__isset.ImplicitlyMapped) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ImplicitlyMapped: ");
        __sb.Append(ImplicitlyMapped);
      }
      if (__isset.LocalSyncPoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LocalSyncPoint: ");
        __sb.Append(LocalSyncPoint);
      }
      if (__isset.CloudSyncPoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CloudSyncPoint: ");
        __sb.Append(CloudSyncPoint);
      }
      if (__isset.Favorite) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Favorite: ");
        __sb.Append(Favorite);
      }
      if (__isset.InCloud) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("InCloud: ");
        __sb.Append(InCloud);
      }
      if (__isset.FavoriteInherited) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FavoriteInherited: ");
        __sb.Append(FavoriteInherited);
      }
      if (__isset.DLPProtected) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DLPProtected: ");
        __sb.Append(DLPProtected);
      }
      if (__isset.Folder) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Folder: ");
        __sb.Append(Folder);
      }
      if (__isset.MetadataNotLoaded) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MetadataNotLoaded: ");
        __sb.Append(MetadataNotLoaded);
      }
      if (__isset.Locked) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Locked: ");
        __sb.Append(Locked);
      }
      if (__isset.AVSProtected) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AVSProtected: ");
        __sb.Append(AVSProtected);
      }
      if (__isset.AVSAndDLPProtected) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AVSAndDLPProtected: ");
        __sb.Append(AVSAndDLPProtected);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
