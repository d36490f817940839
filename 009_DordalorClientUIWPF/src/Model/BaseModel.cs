/*
 * Base class for view models that raise PropertyChanged from a lambda such as () => Name instead
 * of a string, taking the property name from the expression tree.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Dordalor.Client.UI.WPF.UIExtensions;

namespace Dordalor.Client.UI.WPF.Model
{
    public abstract class BaseModel : INotifyPropertyChanged
    {

        #region INotifyPropertyChanged Implementation
        internal static string GetPropertyNameFromExpression<T>(Expression<Func<T>> property)
        {
            LambdaExpression lambda = property;
            MemberExpression memberExpression;
            // When a property's type differs from T, for example an int read as object, the body
            // is wrapped in a Convert node, so the member is taken from its operand. A lambda that
            // is not a member access throws InvalidCastException.
            if (lambda.Body is UnaryExpression)
            {
                UnaryExpression unaryExpression = (UnaryExpression)lambda.Body;
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else
            {
                memberExpression = (MemberExpression)lambda.Body;
            }

            return memberExpression.Member.Name;
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            PropertyChanged.SafeCall(this, new PropertyChangedEventArgs(GetPropertyNameFromExpression(property)));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
