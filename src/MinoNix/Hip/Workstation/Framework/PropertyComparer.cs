/*
 * Compares two objects by the value of one property, in ascending or descending order. The
 * property is named by a PropertyDescriptor, but its value is read by reflection from each
 * instance's runtime type. Results are reduced to -1, 0 or 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace MinoNix.Hip.Workstation.Framework
{
	public class PropertyComparer<T> : IComparer<T>
	{
		private PropertyDescriptor _property;
		private ListSortDirection _direction;

		public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
		{
			_property = property;
			_direction = direction;
		}
		/// <summary>
		/// A null instance, or a runtime type without a property of that name, yields null.
		/// </summary>
		private object GetPropValue(T instance)
		{
			if(instance == null) { return null; }
			PropertyInfo pi = instance.GetType().GetProperty(_property.Name);
			if (pi == null) { return null; }
			return pi.GetValue(instance, null);
		}

		#region IComparer<T> Members

		public int Compare(T xValue, T yValue)
		{
			object xObj = GetPropValue(xValue);
			object yObj = GetPropValue(yValue);
			// Null values sort first when ascending and last when descending.
			if (xObj == null && yObj == null) { return 0; }
			if (xObj == null && yObj != null)
			{
				if (_direction == ListSortDirection.Ascending)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
			if (xObj != null && yObj == null)
			{
				if (_direction == ListSortDirection.Ascending)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
			// When either value is not IComparable, the pair is treated as equal and 0 is
			// returned.
			if (xObj is IComparable && yObj is IComparable)
			{
				int result = 0;
				if (xObj is String && yObj is String)
				{
					// Do a case-insensitive comparison because that is our
					// culture-agnostic standard across boundaries in Hips.
					result = String.Compare((String)xObj, (String)yObj, /*ignoreCase*/ true);
				}
				else
				{
					result = (xObj as IComparable).CompareTo(yObj);
				}
				// For example, a CompareTo result of 7 becomes 1 when ascending and -1 when
				// descending.
				if (_direction == ListSortDirection.Ascending)
				{
					if (result == 0)
					{
						result = 0;
					}
					else if (result > 0)
					{
						result = 1;
					}
					else if (result < 0)
					{
						result = -1;
					}
				}
				else
				{
					if (result == 0)
					{
						result = 0;
					}
					else if (result > 0)
					{
						result = -1;
					}
					else if (result < 0)
					{
						result = 1;
					}
				}
				return result;
			}

			return 0;
		}

		#endregion

		#region Equality Members

		/// <summary>
		/// Compares whole instances through T's own Equals, not the sorted property.
		/// </summary>
		public bool Equals(T xValue, T yValue)
		{
			if (xValue == null && yValue == null) { return true; }
			if ((xValue == null && yValue != null) || (xValue != null && yValue == null)) { return false; }
			return xValue.Equals(yValue);
		}

		public int GetHashCode(T obj)
		{
			if (obj != null) { return obj.GetHashCode(); }
			return 0;
		}

		#endregion
	}


}
