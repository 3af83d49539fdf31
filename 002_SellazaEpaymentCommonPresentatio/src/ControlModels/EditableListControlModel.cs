/*
 * Drives a list editor with a read-only and an editable state, exposing Edit, Add, Delete and Save
 * as function items whose visibility follows that state and the inherited ItemsSource and
 * SelectedItem. UpdateStates is the single recompute path: it derives CanEditSomeItem and
 * CanDeleteSomeItem from the items, then sets each function's visibility from the Can methods. It
 * runs on construction, on every ViewState change, when ItemsSource is replaced, when the list
 * raises ListChanged and when an item's IsEditable or IsDeletable changes. A SelectedItem change
 * only refreshes visibility. Edit and Save switch ViewState, while Add and Delete act only on an
 * IBindingList source.
 */
using System.Windows;
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel.Resources;
using Sellaza.Epayment.DotNetExtensions;
using StringExtensions = Sellaza.Epayment.Common.PresentationModel.Extensions.Strings;
using Sellaza.Epayment.DotNetExtensions.Interfaces;
using System;
using Sellaza.Epayment.Common.PresentationModel.Extensions;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Sellaza.Epayment.Common.PresentationModel.ControlModels {
  public class EditableListControlModel: StandardControlModel {
    private ObservableCollection<ModuleFunctionItem> functions;
    public ObservableCollection<ModuleFunctionItem> Functions {
      get { return functions; }
      set { if (value != functions) { functions = value; NotifyPropertyChanged("Functions"); } }
    }

    private ModuleFunctionItem editFunction;
    public ModuleFunctionItem EditFunction {
      get { return editFunction; }
      set { if (value != editFunction) { editFunction = value; NotifyPropertyChanged("EditFunction"); } }
    }

    private ModuleFunctionItem deleteFunction;
    public ModuleFunctionItem DeleteFunction {
      get { return deleteFunction; }
      set { if (value != deleteFunction) { deleteFunction = value; NotifyPropertyChanged("DeleteFunction"); } }
    }

    private ModuleFunctionItem addFunction;
    public ModuleFunctionItem AddFunction {
      get { return addFunction; }
      set { if (value != addFunction) { addFunction = value; NotifyPropertyChanged("AddFunction"); } }
    }

    private ModuleFunctionItem saveFunction;
    public ModuleFunctionItem SaveFunction {
      get { return saveFunction; }
      set { if (value != saveFunction) { saveFunction = value; NotifyPropertyChanged("SaveFunction"); } }
    }

    /// <summary>
    /// Starts read-only, so a new model can show Edit, if some item allows it, and hides Add,
    /// Delete and Save.
    /// </summary>
    private ViewState viewState = ViewState.ViewReadOnly;
    public ViewState ViewState {
      get { return viewState; }
      set {
        if (value != viewState) {
          viewState = value;
          NotifyPropertyChanged("ViewState");
          // Recomputes flags and visibility here; for example, after Edit the Edit function
          // collapses and Add and Save appear.
          UpdateStates();
        }
      }
    }

    /// <summary>
    /// True only in read-only state when at least one item passes CanEditItem; CanEdit reads it, so
    /// UpdateStates must update it before setting visibility.
    /// </summary>
    private bool canEditSomeItem;

    public bool CanEditSomeItem {
      get { return canEditSomeItem; }
      set { if (value!=canEditSomeItem) { canEditSomeItem = value; NotifyPropertyChanged("CanEditSomeItem"); } }
    }
    /// <summary>
    /// True only in editable state when at least one item passes CanDeleteItem; the Delete
    /// function's visibility depends on the selected item instead of this flag.
    /// </summary>
    private bool canDeleteSomeItem;

    public bool CanDeleteSomeItem {
      get { return canDeleteSomeItem; }
      set { if (value != canDeleteSomeItem) { canDeleteSomeItem = value; NotifyPropertyChanged("CanDeleteSomeItem"); } }
    }

    public EditableListControlModel() {
      // Functions must exist before UpdateStates runs, because UpdateFunctionVisibility skips null
      // items and would otherwise set nothing.
      PrepareFunctions();
      UpdateStates();
    }

    /// <summary>
    /// Holds the list whose events are currently hooked. By the time OnPropertyChanged runs,
    /// ItemsSource already returns the new list, so without this field the old list could not be
    /// unhooked and its changes would keep recomputing states.
    /// </summary>
    private object subscribedSource;

    protected override void OnPropertyChanged(PropertyChangedEventArgs args) {
      base.OnPropertyChanged(args);
      if(args.PropertyName == "SelectedItem") UpdateFunctionVisibility();
      if(args.PropertyName == "ItemsSource") {
        // IObservableList is tested before IBindingList because it is also an IBindingList and
        // carries the extra ItemChanged event.
        if(subscribedSource is IObservableList) {
          ((IObservableList)subscribedSource).ListChanged -= new ListChangedEventHandler(ItemsSource_ListChanged);
          ((IObservableList)subscribedSource).ItemChanged -= new EventHandler<ItemPropertyChangedEventArgs>(ItemsSource_ItemsChanged);
        }
        else if(subscribedSource is IBindingList) {
          ((IBindingList)subscribedSource).ListChanged -= new ListChangedEventHandler(ItemsSource_ListChanged);
        }
        subscribedSource = ItemsSource;
        // States are recomputed at once for the new list, even if that list never raises an event.
        UpdateStates();
        if(ItemsSource is IObservableList) {
          ((IObservableList)ItemsSource).ListChanged += new ListChangedEventHandler(ItemsSource_ListChanged);
          ((IObservableList)ItemsSource).ItemChanged += new EventHandler<ItemPropertyChangedEventArgs>(ItemsSource_ItemsChanged);
        }
        else if(ItemsSource is IBindingList) {
          ((IBindingList)ItemsSource).ListChanged += new ListChangedEventHandler(ItemsSource_ListChanged);
        }
      }
      
    }

    void ItemsSource_ListChanged(object sender, ListChangedEventArgs args) {
      UpdateStates();
    }

    /// <summary>
    /// Only these two item properties feed the default CanEditItem and CanDeleteItem, so changes to
    /// any other property are ignored.
    /// </summary>
    void ItemsSource_ItemsChanged(object sender, ItemPropertyChangedEventArgs args) {
      if(args.PropertyName == "IsEditable" || args.PropertyName == "IsDeletable") {
        UpdateStates();
      }
    }

    /// <summary>
    /// Builds the four functions in the order Edit, Add, Delete, Save, all collapsed. Each action
    /// ignores its argument and calls the virtual method, so overrides take effect.
    /// </summary>
    private void PrepareFunctions() {
      Functions = new ObservableCollection<ModuleFunctionItem>();

      EditFunction = new ModuleFunctionItem() {
        Title = StringResources.Edit,
        Visibility = Visibility.Collapsed,
        Action = (m) => {
          Edit();
        }
      };
      Functions.Add(EditFunction);

      AddFunction = new ModuleFunctionItem() {
        Title = StringResources.Add,
        Visibility = Visibility.Collapsed,
        Action = (m) => {
          Add();
        }
      };
      Functions.Add(AddFunction);

      DeleteFunction = new ModuleFunctionItem() {
        Title = StringResources.Delete,
        Visibility = Visibility.Collapsed,
        Action = (m) => {
          Delete();
        }
      };
      Functions.Add(DeleteFunction);

      SaveFunction = new ModuleFunctionItem() {
        Title = StringResources.Save,
        ValidationGroupName = "*",
        Visibility = Visibility.Collapsed,
        Action = (m) => {
          Save();
        }
      };
      Functions.Add(SaveFunction);
    }

    public void UpdateCanEdit() {
      var anyEditable = false;
      // Example: in read-only state with items whose IsEditable is false and then true, the loop
      // stops at the second item and Edit becomes visible. An empty or non-enumerable source, or
      // the editable state, gives false.
      if(ViewState == ViewState.ViewReadOnly && ItemsSource is IEnumerable) {
        foreach(var item in (IEnumerable)ItemsSource) {
          if(CanEditItem(item)) {
            anyEditable = true;
            break;
          }
        }
      }
      CanEditSomeItem = anyEditable;
    }

    public void UpdateCanDelete() {
      var anyDeletable = false;
      if(ViewState == ViewState.ViewEditable && ItemsSource is IEnumerable) {
        foreach(var item in (IEnumerable)ItemsSource) {
          if(CanDeleteItem(item)) {
            anyDeletable = true;
            break;
          }
        }
      }
      CanDeleteSomeItem = anyDeletable;
    }

    /// <summary>
    /// Each function is shown when its Can method returns true and collapsed otherwise; the null
    /// checks cover a property that was set to null.
    /// </summary>
    public void UpdateFunctionVisibility() {
      if(SaveFunction != null) SaveFunction.Visibility = Visibilities.FromBool(CanSave());
      if(EditFunction != null) EditFunction.Visibility = Visibilities.FromBool(CanEdit());
      if(AddFunction != null) AddFunction.Visibility = Visibilities.FromBool(CanAdd());
      if(DeleteFunction != null) DeleteFunction.Visibility = Visibilities.FromBool(CanDelete());
    }

    public void UpdateStates() {
      UpdateCanEdit();
      UpdateCanDelete();
      UpdateFunctionVisibility();
    }

    public virtual bool CanEdit() {
      return CanEditSomeItem;
    }

    /// <summary>
    /// Items that are not EditableListItem are never editable by default.
    /// </summary>
    public virtual bool CanEditItem(object item) {
      var listItem = item as EditableListItem;
      if(listItem != null) return listItem.IsEditable;
      return false;
    }
    
    public virtual void Edit() {
      ViewState = ViewState.ViewEditable;
    }

    public virtual bool CanAdd() {
      return ViewState == ViewState.ViewEditable;
    }

    /// <summary>
    /// Appends a blank EditableListItem; a source that is not an IBindingList is left unchanged.
    /// </summary>
    public virtual void Add() {
      var bindingList = ItemsSource as IBindingList;
      if(bindingList != null) bindingList.Add(new EditableListItem());
    }

    public virtual bool CanDeleteItem( object item ) {
      var listItem = item as EditableListItem;
      if(listItem != null) return listItem.IsDeletable;
      return false;
    }

    public virtual bool CanDelete() {
      // Needs both the editable state and a deletable selection; a null selection, or one that is
      // not an EditableListItem, yields false.
      return ViewState == ViewState.ViewEditable && CanDeleteItem(SelectedItem);
    }
    public virtual void DeleteItem( object item ) {
      var bindingList = ItemsSource as IBindingList;
      if(bindingList != null) bindingList.Remove( item );
    }
    public virtual void Delete() {
      DeleteItem(SelectedItem);
    }

    public virtual bool CanSave() {
      return ViewState == ViewState.ViewEditable;
    }

    /// <summary>
    /// Only leaves edit mode; the ViewState setter then recomputes states, so Edit reappears if
    /// some item is editable.
    /// </summary>
    public virtual void Save() {
      ViewState = ViewState.ViewReadOnly;
    }

    public override void ValidateControlModel() {
      base.ValidateControlModel();
    }

  }
}
