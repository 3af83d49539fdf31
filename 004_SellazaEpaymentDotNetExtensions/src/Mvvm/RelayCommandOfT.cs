namespace Sellaza.Epayment.DotNetExtensions.Mvvm
{
	#region Using Directives
	using System;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Input;

	#endregion

	/// <summary>
	/// A command whose sole purpose is to relay its functionality to other
	/// objects by invoking delegates. The default return value for the CanExecute
	/// method is 'true'.
	/// </summary>
	public class RelayCommand<T> : ICommand
	{
		#region Fields

		readonly Predicate<T> canExecute;
		readonly Action<T> executeAction;

		#endregion

		#region Constructors

		public RelayCommand( Action<T> execute )
			: this( execute, null )
		{
		}

		public RelayCommand( Action<T> executeAction, Predicate<T> canExecute )
		{
			if ( executeAction == null )
			{
				throw new ArgumentNullException( "executeAction" );
			}

			this.executeAction = executeAction;
			this.canExecute = canExecute;
		}

		#endregion

		#region ICommand Members

		public event EventHandler CanExecuteChanged
		{
			add { if ( this.canExecute != null ) CommandManager.RequerySuggested += value; }
			remove { if ( this.canExecute != null ) CommandManager.RequerySuggested -= value; }
		}

		[DebuggerStepThrough]
		public bool CanExecute( object parameter )
		{
			bool result = ( this.canExecute == null ) || ( ( parameter != null || default( T ) == null ) && this.canExecute( ( T ) parameter ) );
			return result;
		}

		public void Execute( object parameter )
		{
			this.executeAction( ( T ) parameter );
		}

		#endregion
	}
}
