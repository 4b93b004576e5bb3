/*
 * Reflection-based query helpers that select, filter, sum and group elements by the name of a
 * public property or method of the generic type. Each method first resolves the name through
 * TryGetPropertyInfo or TryGetMethodInfo. When the name is not found, it returns an empty list, an
 * empty dictionary or zero instead of throwing. Values read by reflection are cast straight to the
 * requested result or key type, so a boxed value of another type throws InvalidCastException. Sums
 * go through ToString and decimal.Parse, so every summed value must print as a number that
 * decimal.Parse accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dratarex.Utils.Collections
{
    public class CollectionUtils
    {
        /// <summary>
        /// Reads propName from each element in input order. With groupBy set to true, a value is
        /// kept only on its first appearance, so values 3,1,3 give [3,1]. The duplicate check is a
        /// List.Contains scan, so the cost grows with the square of the number of distinct values.
        /// </summary>
        public static List<R> Select<T,R>(IList<T> data, string propName, bool groupBy=false){
            PropertyInfo prop;
            if (!TryGetPropertyInfo<T>(propName, out prop))
            {
                return new List<R>();
            }
            else
            {
                List<R> list = new List<R>();
                foreach (T t in data)
                {
                    R key = (R)prop.GetValue(t, null);
                    if (!groupBy || !list.Contains(key))
                    {
                        list.Add(key);
                    }
                }
                return list as List<R>;
            }
        }

        public static List<R> SelectMethod<T, R>(IList<T> data, string methodName, bool groupBy = false, params object[] args)
        {
            MethodInfo method;
            if (!TryGetMethodInfo<T>(methodName, out method))
            {
                return new List<R>();
            }
            else
            {
                List<R> list = new List<R>();
                foreach (T t in data)
                {
                    // The same args go to every call and must match the method's parameters. An
                    // exception thrown inside the method reaches the caller wrapped in
                    // TargetInvocationException.
                    R key = (R)method.Invoke(t, args);
                    if (!groupBy || !list.Contains(key))
                    {
                        list.Add(key);
                    }
                }
                return list;
            }
        }

        //
        //where
        //

        public static List<T> Where<T>(IList<T> data, T compValue)
        {
            List<T> values = new List<T>();
            foreach (T t in data)
            {
                // Compares whole elements through compValue.Equals, so a null compValue throws
                // NullReferenceException as soon as data has an element.
                if (compValue.Equals(t))
                {
                    values.Add(t);
                }
            }
            return values;
        }

        public static List<R> Where<T, R>(IList<T> data, T compValue, string returnPropName)
        {
            PropertyInfo returnProp;
            if (!TryGetPropertyInfo<T>(returnPropName, out returnProp))
            {
                return new List<R>();
            }
            List<R> values = new List<R>();
            foreach (T t in data)
            {
                // Matches whole elements as above, but collects returnPropName read from each
                // match instead of the element itself.
                if (compValue.Equals(t))
                {
                    values.Add((R)returnProp.GetValue(t, null));
                }
            }
            return values;
        }

        public static List<T> Where<T>(IList<T> data, string compPropName, object compValue)
        {
            PropertyInfo compProp;
            if (!TryGetPropertyInfo<T>(compPropName, out compProp))
            {
                return new List<T>();
            }
            List<T> values = new List<T>();
            foreach (T t in data)
            {
                // compValue.Equals receives the boxed property value, so the types must agree: an
                // int 5 does not equal a long property holding 5.
                if (compValue.Equals(compProp.GetValue(t, null)))
                {
                    values.Add(t);
                }
            }
            return values;
        }

        public static List<R> Where<T, R>(IList<T> data, string compPropName, object compValue, string returnPropName)
        {
            PropertyInfo compProp;
            // Both names must resolve; if either is missing, the result is empty even when the
            // other exists.
            if (!TryGetPropertyInfo<T>(compPropName, out compProp))
            {
                return new List<R>();
            }

            PropertyInfo returnProp;
            if (!TryGetPropertyInfo<T>(returnPropName, out returnProp))
            {
                return new List<R>();
            }

            List<R> values = new List<R>();
            foreach (T t in data)
            {
                if (compValue.Equals(compProp.GetValue(t, null)))
                {
                    values.Add((R)returnProp.GetValue(t, null));
                }
            }
            return values;
        }

        //
        //sum
        //

        public static decimal Sum<T>(IList<T> data, string propName)
        {
            PropertyInfo prop;
            if (!TryGetPropertyInfo<T>(propName, out prop))
            {
                return 0;
            }

            decimal sum = 0;
            foreach (T t in data) {
                // A null property value makes ToString throw, and a total beyond the decimal range
                // throws OverflowException.
                sum += decimal.Parse(prop.GetValue(t, null).ToString());
            }
            return sum;
        }

        public static int Sum(IList<int> data)
        {
            
            int sum = 0;
            foreach (int value in data)
            {
                sum += value;
            }
            return sum;
        }

        public static decimal Sum(IList<decimal> data)
        {

            decimal sum = 0;
            foreach (decimal value in data)
            {
                sum += value;
            }
            return sum;
        }

        public static decimal Sum<K, V>(IDictionary<K, V> data, string propName)
        {
            PropertyInfo prop;
            if (!TryGetPropertyInfo<V>(propName, out prop))
            {
                return 0;
            }
            decimal sum = 0;
            // Sums only the dictionary's values; the keys are ignored.
            foreach (V t in data.Values)
            {
                sum += decimal.Parse(prop.GetValue(t, null).ToString());
            }
            return sum;
        }

        public static decimal SumMethod<K, V>(IDictionary<K, V> data, string methodName, params object[] args)
        {
            MethodInfo method;
            if (!TryGetMethodInfo<V>(methodName, out method))
            {
                return 0;
            }
            decimal sum = 0;
            foreach (V t in data.Values)
            {
                // Calls methodName on each value with the same args and parses each result as a
                // decimal.
                sum += decimal.Parse(method.Invoke(t, args).ToString());
            }
            return sum;
        }

        public static decimal Sum<K,V>(IDictionary<K, IList<V>> data, string propName)
        {
            PropertyInfo prop;
            // The property is resolved here only so that a missing name yields 0. Each inner list
            // is then summed by Sum<T>(IList<T>, string), which resolves the name again.
            if (!TryGetPropertyInfo<V>(propName, out prop))
            {
                return 0;
            }

            decimal sum = 0;
            foreach (IList<V> vs in data.Values)
            {
                sum += Sum(vs, propName);
            }
            return sum;


        }

        public static decimal SumMethod<K, V>(IDictionary<K, IList<V>> data, string methodName, params object[] args)
        {
            MethodInfo method;
            if (!TryGetMethodInfo<V>(methodName, out method))
            {
                return 0;
            }

            decimal sum = 0;
            foreach (IList<V> vs in data.Values)
            {
                // Walks every element of every inner list; an empty dictionary or empty lists add
                // nothing.
                foreach (V t in vs)
                {
                    sum += decimal.Parse(method.Invoke(t, args).ToString());
                }
            }
            return sum;
        }

        public static int Sum<K>(IDictionary<K, int> data)
        {

            int sum = 0;
            foreach (int value in data.Values)
            {
                sum += value;
            }
            return sum;
        }

        public static decimal Sum<K>(IDictionary<K, decimal> data)
        {

            decimal sum = 0;
            foreach (decimal value in data.Values)
            {
                sum += value;
            }
            return sum;
        }


        //
        //groupby
        //

        public static Dictionary<K, List<V>> GroupBy<K, V>(IList<V> data, string keyPropName)
        {
            PropertyInfo keyProp;
            if (!TryGetPropertyInfo<V>(keyPropName, out keyProp))
            {
                return new Dictionary<K, List<V>>();
            }
            Dictionary<K, List<V>> valueDic = new Dictionary<K, List<V>>();
            foreach (V value in data)
            {
                // Groups in input order: each element goes into the list for its key, which is
                // created the first time that key appears. Keys x,y,x give {x:[e0,e2], y:[e1]}. A
                // null key makes the dictionary lookup throw ArgumentNullException.
                K key = (K)keyProp.GetValue(value,null);
                List<V> values;
                if (!valueDic.TryGetValue(key, out values))
                {
                    values = new List<V>();
                    valueDic[key] = values;
                }
                values.Add(value);
            }
            return valueDic;
        }

        public static Dictionary<K, List<R>> GroupBy<K, V, R>(IList<V> data, string keyPropName, string returnPropName)
        {
            PropertyInfo keyProp;
            if (!TryGetPropertyInfo<V>(keyPropName, out keyProp))
            {
                return new Dictionary<K, List<R>>();
            }
            PropertyInfo returnProp;
            if (!TryGetPropertyInfo<V>(returnPropName, out returnProp))
            {
                return new Dictionary<K, List<R>>();
            }

            Dictionary<K, List<R>> returnDic = new Dictionary<K, List<R>>();
            foreach (V value in data)
            {
                K key = (K)keyProp.GetValue(value, null);
                List<R> returns;
                if (!returnDic.TryGetValue(key, out returns))
                {
                    returns = new List<R>();
                    returnDic[key] = returns;
                }
                // Groups the same way, but each list holds returnPropName read from the element
                // instead of the element itself.
                returns.Add((R)returnProp.GetValue(value, null));
            }
            return returnDic;
        }

        public static Dictionary<K, List<V>> GroupByMethod<K, V>(IList<V> data, string keyMethodName, params object[] keyArgs)
        {

            MethodInfo keyMethod;
            if (!TryGetMethodInfo<V>(keyMethodName, out keyMethod))
            {
                return new Dictionary<K, List<V>>();
            }
            Dictionary<K, List<V>> valueDic = new Dictionary<K, List<V>>();
            foreach (V value in data)
            {
                // The key is whatever keyMethodName returns when called with keyArgs on each
                // element.
                K key = (K)keyMethod.Invoke(value, keyArgs);
                List<V> values;
                if (!valueDic.TryGetValue(key, out values))
                {
                    values = new List<V>();
                    valueDic[key] = values;
                }
                values.Add(value);
            }
            return valueDic;
        }

        private static bool TryGetPropertyInfo<T>(string propName, out PropertyInfo prop)
        {
            // Type.GetProperty looks up a public property by this exact name; a null result means
            // it was not found.
            prop = typeof(T).GetProperty(propName);
            return prop != null;
        }

        private static bool TryGetMethodInfo<T>(string methodName, out MethodInfo method)
        {
            // Type.GetMethod finds public methods by name and throws AmbiguousMatchException when
            // the name is overloaded, so overloaded names cannot be used with these helpers.
            method = typeof(T).GetMethod(methodName);
            return method != null;
        }
        
    }
}
