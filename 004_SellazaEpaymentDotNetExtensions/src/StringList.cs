/*
 * A list of strings that adds format-driven bulk adding, set-like union, intersection and removal,
 * comma-list parsing and conversion to string[]. Items from any IEnumerable are turned into
 * strings through string.Format with an itemFormat, "{0}" by default, before they are added or
 * compared. Copy and Clone go through the implicit string[] conversion, giving a new list that
 * shares the same string instances. Equality and hashing are delegated to IEnumerables.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sellaza.Epayment.DotNetExtensions
{
    [Serializable]
    public class StringList : List<string>, ICloneable
    {
        public StringList()
        {
        }

        public StringList( int capacity )
            : base( capacity )
        {
        }

        /// <summary>
        /// Each item goes through itemFormat, e.g. items 1 and 2 with "[{0}]" give "[1]" and "[2]".
        /// </summary>
        public StringList( IEnumerable enumerable, string itemFormat = "{0}" )
        {
            AddRange(enumerable, itemFormat);
        }

        public StringList( params string[] stringArray )
        {
            AddRange(stringArray, "{0}");
        }

        public StringList( IEnumerable<string> stringList )
        {
            AddRange( stringList, "{0}" );
        }

        // Must be redeclared so that we don't get the List.AddRange(IEnumerable<string>)
        public void AddRange( IEnumerable enumerable, string itemFormat = "{0}" )
        {
            foreach ( var item in enumerable ) {
                Add( string.Format( itemFormat, item ) );
            }
        }

        public void AddCommaList( string commaList )
        {
            // Pieces are trimmed and invisible ones dropped, e.g. " a, ,b" gives "a" and "b".
            var strs = commaList.Split( new[] {','} );
            foreach ( string str in strs ) {
                if ( str.IsVisible() ) {
                    Add( str.Trim() );
                }
            }
        }

        /// <summary>
        /// Adds only strings not already present, keeping the existing order; duplicates already in
        /// the list stay as they are.
        /// </summary>
        public void Union( IEnumerable enumerable, string itemFormat = "{0}" )
        {
            foreach ( var item in enumerable ) {
                string str = string.Format( itemFormat, item );
                Union( str );
            }
        }

        public void Union( string str )
        {
            if ( !Contains( str ) ) {
                Add( str );
            }
        }

        /// <summary>
        /// Keeps only items whose text equals some formatted item of enumerable, comparing
        /// ordinally. The enumerable is walked once per item checked, so it must support repeated
        /// enumeration.
        /// </summary>
        public void Intersect( IEnumerable enumerable, string itemFormat = "{0}" )
        {
            int i = 0;
            while ( i < Count ) {
                var str = this[i];
                bool found = false;
                foreach ( var otherItem in enumerable ) {
                    string otherStr = string.Format( itemFormat, otherItem );
                    if ( otherStr == str ) {
                        found = true;
                        break;
                    }
                }

                if ( !found ) {
                    RemoveAt(i);
                }
                else {
                    i++;
                }
            }
        }

        /// <summary>
        /// Remove deletes only the first occurrence, so each source item removes at most one
        /// matching string.
        /// </summary>
        public void RemoveAll( IEnumerable enumerable, string itemFormat = "{0}" )
        {
            foreach ( var item in enumerable ) {
                string str = string.Format( itemFormat, item );
                Remove( str );
            }
        }

        public int IndexOf( Predicate<string> predicate )
        {
            for ( int i = 0; i < Count; i++ ) {
                if ( predicate( this[i] ) )
                    return i;
            }

            return -1;
        }

        public int CalcMaxLength()
        {
            int maxLength = 0;
            foreach ( string str in this ) {
                maxLength = Math.Max( maxLength, str.Length );
            }

            return maxLength;
        }

        /// <summary>
        /// Defaults to the invariant culture rather than the default comparer that List.Sort uses.
        /// </summary>
        public void SortUsingCompare( StringComparison comparison = StringComparison.InvariantCulture )
        {
            Sort( ( left, right ) => string.Compare( left, right, comparison ) );
        }

        public StringList Copy()
        {
            return new StringList((string[])this);
        }

        public static StringList operator +( StringList left, StringList right )
        {
            var result = new StringList( left );
            result.AddRange( right );
            return result;
        }

        /// <summary>
        /// Goes through the IEnumerable RemoveAll above, so one copy is removed per item of right:
        /// ["a","a","b"] minus ["a"] leaves ["a","b"].
        /// </summary>
        public static StringList operator -( StringList left, StringList right )
        {
            var result = new StringList( left );
            result.RemoveAll( right );
            return result;
        }

        /// <summary>
        /// Copies into a new array, so later changes to the list do not affect it.
        /// </summary>
        public static implicit operator string[]( StringList list )
        {
            var strArray = new string[list.Count];
            int i = 0;
            foreach ( var str in list ) {
                strArray[i] = str;
                i++;
            }

            return strArray;
        }

        /// <summary>
        /// Equality and hashing both go through IEnumerables; change them together so equal lists
        /// keep equal hashes.
        /// </summary>
        public override bool Equals( object obj )
        {
            return IEnumerables.Equals( this, obj );
        }

        public override int GetHashCode()
        {
            return IEnumerables.GetHashCode( this );
        }

        public override string ToString()
        {
            return this.ToString( "{", ", ", "}" );
        }

        #region ICloneable implementation

        public virtual object Clone()
        {
            return new StringList((string[])this);
        }

        #endregion
    }
}
