/*
 * Defines a list contract that combines binding-list, collection and property change notification
 * with its own item-changed, list-changed and list-changing events. It also carries suspension
 * counters for those events and a free tag object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Sellaza.Epayment.DotNetExtensions.Interfaces;
using System.Collections.Specialized;

namespace Sellaza.Epayment.Common.PresentationModel
{
	public enum ObservableListChangedAction { None,Add,Remove,Replace,Move,Resync,Reset }

  public interface IObservableList: INotifyPropertyChanged, IDisposable, INumbered, INotifyCollectionChanged, IBindingList, IList {

		/// <summary>
		/// EditableListControlModel subscribes here to refresh its states when an item's IsEditable
		/// or IsDeletable changes.
		/// </summary>
		Event<ItemPropertyChangedEventArgs> ItemChanged { get; set; }
    Event<ObservableListChangedEventArgs> ListChangedObservable { get; set; }
    Event<EventArgs> ListChangingObservable { get; set; }

    int SuspendItemChangedEvents { get; set; }
    IDisposable SuspendListChangedEvents( ObservableListChangedAction leaveScopeAction );
    int SuspendListChangedEventsCount { get; }
    object Tag { get; set; }
  }
}
