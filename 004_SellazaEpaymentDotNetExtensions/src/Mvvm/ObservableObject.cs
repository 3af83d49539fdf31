namespace Sellaza.Epayment.DotNetExtensions.Mvvm
{
	#region Using Directives
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq.Expressions;
  
	#endregion

  
	/// <summary>
	/// A base class for MVVM components such as view models and model
	/// proxies that support the INotifyPropertyChanged interface.
	/// </summary>
	[Serializable]
	public abstract class ObservableObject : INotifyPropertyChanged
	{
		#region Events

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Methods

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
		{
			var handler = PropertyChanged;
			if ( handler != null )
				handler( this, e );
		}


		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyExpresssion">A lambda expression representing 
		/// the property that was changed.</param>
		protected void RaisePropertyChanged<T>( Expression<Func<T>> propertyExpresssion )
		{
			string propertyName = PropertySupport.ExtractPropertyName(propertyExpresssion);
			RaisePropertyChanged( propertyName );
		}


		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">The name of the property that was
		/// changed.</param>
		protected void RaisePropertyChanged( string propertyName )
		{
			VerifyPropertyName( propertyName );
			OnPropertyChanged( new PropertyChangedEventArgs(propertyName) );
		}


		[Conditional("DEBUG"), DebuggerStepThrough]
		public void VerifyPropertyName( string propertyName )
		{
			// verify that the property name matches a real, public, instance property
			if ( TypeDescriptor.GetProperties(this)[propertyName] == null )
			{
			}
		}

		#endregion
	}
}
