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
	public class RelayCommand : ICommand
	{
		#region Fields

		readonly Func<bool> canExecute;
		readonly Action executeAction;

		#endregion


		#region Constructors

		public RelayCommand( Action execute )
			: this( execute, null )
		{
		}

		public RelayCommand( Action executeAction, Func<bool> canExecute )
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
			bool result = ( this.canExecute == null ) || this.canExecute();
			return result;
		}

		public void Execute( object parameter )
		{
			this.executeAction();
		}

		#endregion
	}
}
