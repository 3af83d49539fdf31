/*
 * Implements the Prism IRegion contract but supports almost none of it: nearly every member throws
 * NotSupportedException. Only a few members work. Name returns a fixed string, RegionManager
 * resolves the shared IRegionManager from the service locator, RequestNavigate returns without
 * acting, and NotifyPropertyChanged raises PropertyChanged. The class keeps no state of its own,
 * so instances are interchangeable.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
namespace Sellaza.Epayment.Common.UI.Controls
{
	public class SellazaFunctionButtonRegion : IRegion, INotifyPropertyChanged
	{
		public SellazaFunctionButtonRegion ()
		{
		}
		
		public void Activate (object view)
		{
			throw new NotSupportedException ();
		}
		
		public IViewsCollection ActiveViews
		{
			get { throw new NotSupportedException (); }
		}
		
		public IRegionManager Add (object view, string viewName, bool createRegionManagerScope)
		{
			throw new NotSupportedException ();
		}
		
		public IRegionManager Add (object view, string viewName)
		{
			throw new NotSupportedException ();
		}
		
		public IRegionManager Add (object view)
		{
			throw new NotSupportedException ();
		}
		
		public IRegionBehaviorCollection Behaviors
		{
			get { throw new NotSupportedException (); }
		}
		
		public object Context
		{
			get { throw new NotSupportedException (); }
			set { throw new NotSupportedException (); }
		}
		
		public void Deactivate (object view)
		{
			throw new NotSupportedException ();
		}
		
		public object GetView (string viewName)
		{
			throw new NotSupportedException ();
		}
		
		public string Name
		{
			// The name is constant, and the setter throws, so any attempt to rename the region
			// fails.
			get { return "FunctionItemButtonRegion"; }
			set { throw new NotSupportedException (); }
		}
		
		public IRegionNavigationService NavigationService
		{
			get { throw new NotSupportedException (); }
			set { throw new NotSupportedException (); }
		}
		
		public IRegionManager RegionManager
		{
			// Resolved from the service locator on every read rather than cached. The setter
			// discards the value, so assigning it succeeds but has no effect.
			get { return ServiceLocator.Current.GetInstance<IRegionManager> (); }
			set { }
		}
		
		public void Remove (object view)
		{
			throw new NotSupportedException ();
		}
		
		public Comparison<object> SortComparison
		{
			get { throw new NotSupportedException (); }
			set { throw new NotSupportedException (); }
		}
		
		public IViewsCollection Views
		{
			get { throw new NotSupportedException (); }
		}

		/// <summary>
		/// Does nothing, so navigationCallback is never invoked and callers get no
		/// NavigationResult.
		/// </summary>
		public void RequestNavigate (Uri target, Action<NavigationResult> navigationCallback)
		{
		}
		
        public event PropertyChangedEventHandler PropertyChanged;
        
		public void NotifyPropertyChanged (string propertyName)
		{
			// Raised only when at least one handler is attached; the null check avoids invoking an
			// empty delegate.
			if (PropertyChanged != null) { PropertyChanged (this, new PropertyChangedEventArgs (propertyName)); }
		}
	}
}
