/*
 * Turns enum types into int-keyed dictionaries and reads the text of an attribute of type DestAtt
 * for enum values. Each lookup goes the same way: take the value's member name, find the public
 * static field with that name by reflection, then read the Description of the DestAtt attribute on
 * that field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Common
{
    public class EnumHelper<DestAtt> where DestAtt : DescriptionAttribute
    {
        /// <summary>
        /// 把枚举转换成 字段为key 字段值为value 的字典集合
        /// eg:EnumToFieldDictionary(typeof(ProgramType));
        /// </summary>
        /// <param name="typeParam">类型枚举</param>
        /// <returns>字典</returns>
        public static Dictionary<int, string> EnumToFieldDictionary(Type typeParam)
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();
            // The foreach casts each boxed value to int, so this works only for enums backed by
            // int; an enum member whose value repeats another's gives a second Add with the same
            // key, which throws.
            foreach (int i in Enum.GetValues(typeParam))
            {
                string str = Enum.GetName(typeParam, i);
                dict.Add(i, str);
            }
            return dict;
        }


        /// <summary>
        /// 把枚举转换成 属性描述为key 属性值为value 的字典集合
        /// </summary>
        /// <typeparam name="T">枚举类型 </typeparam>
        /// <returns>字典</returns>
        public static Dictionary<int, string> GetDescriptionDictionary<T>() where T : struct
        {

            Type temp = typeof(T);
            var dict = new Dictionary<int, string>();
            foreach (int i in Enum.GetValues(temp))
            {
                string str = string.Empty;
                try
                {

                    // A missing field or missing attribute hits continue, so that value gets no
                    // entry at all; an exception is swallowed instead and falls through to Add
                    // with an empty string.
                    FieldInfo fi = temp.GetField(Enum.GetName(temp, i));
                    if (fi == null)
                    {
                        continue;
                    }
                    var attr = (DestAtt)Attribute.GetCustomAttribute(fi, typeof(DestAtt));
                    if (attr == null)
                    {
                        continue;
                    }
                    str = attr.Description;
                }
                catch
                {

                }
                dict.Add(i, str);
            }
            return dict;
        }

        public static string GetDescription<T>(T request) where T : struct
        {
            try
            {
                // ToString gives the member name only for a named value; an undefined number such
                // as 99 becomes "99", GetField finds nothing, and an empty string comes back.
                FieldInfo fi = request.GetType().GetField(request.ToString());
                if (fi == null)
                {
                    return string.Empty;
                }
                var attr = (DestAtt)Attribute.GetCustomAttribute(fi, typeof(DestAtt));
                if (attr == null)
                {
                    return string.Empty;
                }
                return attr.Description;
            }
            catch
            {

                return string.Empty;
            }
        }
    }
}
