/*
 * Base for view models that are also WPF UIElements and raise PropertyChanged with names taken
 * from property lambdas rather than string literals.
 */
using Dordalor.Client.UI.WPF.Model;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;

namespace Dordalor.Client.UI.WPF.ViewModel
{
	public class BaseViewModel : UIElement, INotifyPropertyChanged
	{
		protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
		{
			this.PropertyChanged.SafeCall(this, new PropertyChangedEventArgs(BaseModel.GetPropertyNameFromExpression(property)));
		}

		protected string GetPropertyName<T>(Expression<Func<T>> property)
		{
			return BaseModel.GetPropertyNameFromExpression(property);
		}

		protected string GetPropertyName<T>(Expression<Func<T, object>> prop)
		{
			var memberExpression = prop.Body as System.Linq.Expressions.MemberExpression;

			// For a value-type property, the lambda body is wrapped in a Convert node, so the
			// member is its operand; any other body shape throws InvalidCastException.
			if (memberExpression == null)
			{
				memberExpression = (System.Linq.Expressions.MemberExpression)((System.Linq.Expressions.UnaryExpression)prop.Body).Operand;
			}

			return memberExpression.Member.Name;
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
