/*
 * Lets classes that do not derive from BaseModel raise PropertyChanged from a property lambda,
 * reusing BaseModel's name extraction and SafeCall.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.UIExtensions
{
    public static class PropertyChangedExtensions
    {
        public static void RaisePropertyChanged<T>(this PropertyChangedEventHandler propertyChanged, object sender, Expression<System.Func<T>> property)
        {
            propertyChanged.SafeCall(sender, new PropertyChangedEventArgs(BaseModel.GetPropertyNameFromExpression(property)));
        }

    }
}
