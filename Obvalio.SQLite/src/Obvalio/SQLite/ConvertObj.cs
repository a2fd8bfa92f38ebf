/*
 * Maps values between objects and flat arrays by reflection. ConvertObject builds a new T and
 * copies each same-named, non-null property from a source object through Convert.ChangeType.
 * ModelCvObjArr flattens a model into an object array whose first slot holds the type name.
 * AddNewEle returns a copy of an array with one element inserted. The methods keep no state, so
 * they can be called in any order.
 */
using Obvalio.Core.DataModel;
using System;

namespace Obvalio.SQLite
{
    class ConvertObj
    {
        /// <summary>
        /// 转换对象成数据模型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="asObject"></param>
        /// <returns></returns>
        public static T ConvertObject<T>(Object asObject) where T : new()
        {
            // T is created even when asObject is null, so a null source returns an instance that
            // holds only T's defaults.
            T o = new T();
            if (asObject != null)
            {
                var voType = asObject.GetType();
                foreach (var item in typeof(T).GetProperties())
                {
                    object RESULT = null;
                    // A target property that the source type lacks, or whose source value is null,
                    // is skipped and keeps T's default.
                    object sourceValue = voType.GetProperty(item.Name)?.GetValue(asObject);
                    if (sourceValue != null)
                    {
                        if (!item.PropertyType.IsGenericType)
                        {
                            RESULT = Convert.ChangeType(sourceValue, item.PropertyType);
                        }
                        else
                        {
                            var basetype = item.PropertyType.GetGenericTypeDefinition();
                            if (basetype == typeof(Nullable<>))
                            {
                                // A Nullable<X> target is converted to X, because
                                // Convert.ChangeType cannot target Nullable<> itself; for example,
                                // a long 5 bound for an int? property becomes int 5 and then boxes
                                // into the property.
                                RESULT = Convert.ChangeType(sourceValue, Nullable.GetUnderlyingType(item.PropertyType));
                            }
                            else
                            {
                                RESULT = Convert.ChangeType(sourceValue, item.PropertyType);
                            }
                        }
                        item.SetValue(o, RESULT, null);
                    }
                }
            }
            return o;
        }
        /// <summary>
        /// 在指定位置插入一个元素
        /// </summary>
        /// <param name="arrayBorn"></param>
        /// <param name="index"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static object[] AddNewEle(object[] arrayBorn,int index,object value)
        {
            // An index past the end is clamped to the length, so the value is appended: [a,b,c]
            // with index 5 gives [a,b,c,x].
            if (index >= arrayBorn.Length)
            {
                index = arrayBorn.Length;
            }
            var searray = new object[arrayBorn.Length + 1];
            for (int i = 0; i < searray.Length; i++)
            {
                // Elements before index copy straight across, the value lands at index, and later
                // elements shift up by one: [a,b,c] with index 1 gives [a,x,b,c].
                if (index >= 0)
                {
                    if (i < index)
                    {
                        searray[i] = arrayBorn[i];
                    }
                    else if (i == index)
                    {
                        searray[i] = value;
                    }
                    else
                    {
                        searray[i] = arrayBorn[i-1];
                    }
                }
                else
                {
                    // A negative index puts the value first: [a,b,c] with index -1 gives
                    // [x,a,b,c].
                    if (i == 0)
                    {
                        searray[i] = value;
                    }
                    else
                    {
                        searray[i] = arrayBorn[i-1];
                    }
                }
            }
            return searray;
        }
        /// <summary>
        /// 将对象所有实例值转换为array类型EG：(ID,1) INT类型存储,DATETIME转换为string类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public static object[] ModelCvObjArr<T>(T model)
        {
            var type = model.GetType();
            var pros = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            var proLength = pros.Length;
            var objArr = new object[proLength + 1];
            // Slot 0 holds the runtime type name from GetType, so a derived model passed as its
            // base T reports the derived name. Property values start at slot 1.
            objArr[0] = type.Name;
            for (var i = 0; i < proLength; i++)
            {
                var pro = pros[i];
                // Only exact DateTime properties are turned into text with milliseconds; DateTime?
                // and every other type go in as raw values.
                if (pro.PropertyType == typeof(DateTime))
                {
                    objArr[i + 1] = ((DateTime)pro.GetValue(model)).ToString("yyyy-MM-dd HH:mm:ss.fff");
                }
                else
                {
                    objArr[i+1] = pro.GetValue(model);
                }
            }
            return objArr;
        }
    }
}
