/*
 * Wraps a file-extension exclusion for the UI. It is built either from an existing
 * FileTypeExclusion or from a bare extension. Only the deleted flag can change, and changing it
 * notifies bindings.
 */
using System;
using System.ComponentModel;
using Dordalor.Client.Exclude;

namespace Dordalor.Client.UI.WPF.Model
{
    public class FileTypeExclusionModel : IEquatable<FileTypeExclusionModel>, INotifyPropertyChanged
    {
        private readonly int? id;
        private readonly string extension;
        private readonly bool mandatory;
        private bool isDeleted = false;


        public FileTypeExclusionModel(FileTypeExclusion fileTypeExclusion)
        {
            id = fileTypeExclusion.Id;
            extension = fileTypeExclusion.Extension;
            mandatory = fileTypeExclusion.Mandatory;
        }
        public FileTypeExclusionModel(string extension)
        {
            this.id = null;
            this.extension = extension;
            this.mandatory = false;
        }

       
        public int? Id { get { return this.id; } }
        public String Extension { get { return this.extension; } }
        public bool Mandatory { get { return this.mandatory; } }
        /// <summary>
        /// A null Id marks an exclusion built from an extension alone, with no identifier yet.
        /// </summary>
        public bool IsNew { get { return this.id == null; } }
        
        public bool IsDeleted 
        { 
            get { return this.isDeleted; }
            // Raises PropertyChanged on every assignment, even when the value does not change.
            set
            {
                this.isDeleted = value;
                this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("IsDeleted"));
            }
        }
        public bool Equals(FileTypeExclusionModel other)
        {
            // The class declares no == overload, so this compares references. Two models for the
            // same extension are not equal.
            return this == other;
        }


        public event PropertyChangedEventHandler PropertyChanged;
    }
}
