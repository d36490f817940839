/*
 * Holds property values in caller-owned backing fields and tells bound listeners when a value
 * really changes. SetValue compares the old and new value, writes the field, raises
 * PropertyChanged for the property, then for any extra names given, and then runs the callback.
 * The short SetValue overload forwards to the full one, and the expression overload gets its name
 * from Model.BaseModel.GetPropertyNameFromExpression before raising.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Dordalor.Client.UI.WPF.Framework
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected TValue GetValue<TValue>(ref TValue target)
        {
            return target;
        }

        protected void SetValue<TValue>(
            ref TValue target,
            TValue value,
            System.Action callback = null,
            System.Collections.Generic.IEnumerable<string> additionalPropertyNames = null,
            [CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills this from the calling property, so null arrives only when a
            // caller passes it explicitly, as the short overload can.
            if (propertyName == null)
            {
                throw new System.ArgumentNullException("propertyName");
            }

            // This is object.Equals(object, object), so two nulls count as equal and raise
            // nothing; value types are boxed for the comparison.
            if (Equals(target, value))
            {
                return;
            }

            target = value;

            // The property's own event fires before the dependent names, and the callback runs
            // only after every notification, so it sees the new value.
            this.RaisePropertyChanged(propertyName);

            if (additionalPropertyNames != null)
            {
                foreach (string additionalPropertyName in additionalPropertyNames)
                {
                    RaisePropertyChanged(additionalPropertyName);
                }
            }

            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// The same as SetValue above, for the property named.
        /// </summary>
        protected void SetValue<TValue>(ref TValue target, TValue value, string propertyName)
        {
            SetValue(ref target, value, null, null, propertyName);
        }

        /// <summary>
        /// The same, naming the property by an expression such as () => this.Name.

        /// </summary>
        protected void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<System.Func<T>> property)
        {
            RaisePropertyChanged(Model.BaseModel.GetPropertyNameFromExpression(property));
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)

        {
            if (propertyName == null)
            {
                throw new System.ArgumentNullException("propertyName");
            }
            // The name check runs first, so a null name throws even when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
