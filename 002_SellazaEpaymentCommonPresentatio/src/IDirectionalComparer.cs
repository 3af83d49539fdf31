/*
 * Extends a generic comparer with a settable sort direction and a read-only list of attribute
 * names.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.Common.PresentationModel {
  public interface IDirectionalComparer<T> : IComparer<T> {
    ListSortDirection SortDirection { get; set; }
    StringList AttributeNames { get; }
  }
}
