/*
 * Maps any bound value to a bool: strings are judged by IsNullOrEmpty, and all other values by
 * being non-null.
 */
using Rennelor.Tools.MVVM;

public class NullCheckDataAdapter : DataAdapter<object, bool>
{
   public override bool AdaptValueGeneric(object value)
   {
      if(value is string valueStr) 
         return !valueStr.IsNullOrEmpty();
      return value != null;
   }
}
