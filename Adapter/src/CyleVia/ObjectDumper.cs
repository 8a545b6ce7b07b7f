/*
 * Renders an object graph as indented text by reflection. Each Dump call creates a fresh instance,
 * so the indentation depth and the set of visited objects belong to that call only. DumpElement
 * writes nulls, value types and strings inline and walks enumerables item by item. For any other
 * object it prints the type name and then every public instance field and property, recursing one
 * level deeper into reference-typed members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace CyleVia
{
    public class ObjectDumper
    {
        /// <summary>
        /// Current indent depth; Write multiplies it by _indentSize.
        /// </summary>
        int _level;
        readonly int _indentSize;
        readonly StringBuilder _stringBuilder;
        /// <summary>
        /// Hash codes of non-enumerable objects already printed, so a reference cycle stops.
        /// Distinct objects with equal hash codes are skipped as well.
        /// </summary>
        readonly List<int> _hashListOfFoundElements;

        ObjectDumper(int indentSize)
        {
            _indentSize = indentSize;
            _stringBuilder = new StringBuilder();
            _hashListOfFoundElements = new List<int>();
        }

        public static string Dump(object element)
        {
            // Defaults to two spaces per level.
            return Dump(element, 2);
        }

        public static string Dump(object element, int indentSize)
        {
            var instance = new ObjectDumper(indentSize);
            return instance.DumpElement(element);
        }

        string DumpElement(object element)
        {
            if (element == null || element is ValueType || element is string)
            {
                Write(FormatValue(element));
            }
            else
            {
                // Enumerables are never recorded, so for them this only matches an object whose
                // hash code equals theirs.
                if (!AlreadyTouched(element))
                {
                    Type objectType = element.GetType();
                    if (!typeof(IEnumerable).IsAssignableFrom(objectType))
                    {
                        // Doubled braces are literal, so a type named A.B prints as {A.B}.
                        Write("{{{0}}}", objectType.FullName);
                        _hashListOfFoundElements.Add(element.GetHashCode());
                        _level++;
                    }

                    var enumerableElement = element as IEnumerable;
                    if (enumerableElement != null)
                    {
                        foreach (object item in enumerableElement)
                        {
                            // Nested collections are indented one extra level. Strings are
                            // enumerable too but are printed as values.
                            if (item is IEnumerable && !(item is string))
                            {
                                _level++;
                                DumpElement(item);
                                _level--;
                            }
                            else
                            {
                                DumpElement(item);
                            }
                        }
                    }
                    else
                    {
                        MemberInfo[] members = objectType.GetMembers(BindingFlags.Public | BindingFlags.Instance);
                        foreach (var memberInfo in members)
                        {
                            var fieldInfo = memberInfo as FieldInfo;
                            var propertyInfo = memberInfo as PropertyInfo;

                            if (fieldInfo == null && propertyInfo == null) continue;

                            Type type = fieldInfo != null ? fieldInfo.FieldType : propertyInfo.PropertyType;
                            object value = fieldInfo != null
                                               ? fieldInfo.GetValue(element)
                                               : propertyInfo.GetValue(element, null);

                            // Value types and strings go on the member's own line. References get
                            // a placeholder line, with their content one level deeper.
                            if (type.IsValueType || type == typeof(string))
                            {
                                Write("{0}: {1}", memberInfo.Name, FormatValue(value));
                            }
                            else
                            {
                                var isEnumerable = typeof(IEnumerable).IsAssignableFrom(type);
                                Write("{0}: {1}", memberInfo.Name, isEnumerable ? "..." : "{ }");

                                bool alreadyTouched = !isEnumerable && AlreadyTouched(value);
                                _level++;
                                // A null reference member is still passed to DumpElement, which
                                // prints null beneath the placeholder.
                                if (!alreadyTouched) DumpElement(value);
                                _level--;
                            }
                        }
                    }
                    if (!typeof(IEnumerable).IsAssignableFrom(objectType))
                    {
                        _level--;
                    }
                }
            }

            // Returns the whole text so far; only the outermost call's result reaches the caller.
            return _stringBuilder.ToString();
        }

        bool AlreadyTouched(Object value)
        {
            if (value == null) return false;
            var hash = value.GetHashCode();
            for (var i = 0; i < _hashListOfFoundElements.Count; i++)
            {
                if (_hashListOfFoundElements[i] == hash)
                    return true;
            }
            return false;
        }

        void Write(string value, params object[] args)
        {
            // For example, level 2 with indent size 2 gives four spaces.
            var space = new string(' ', _level * _indentSize);

            // Without args the text is not passed through string.Format, so braces inside plain
            // values stay as they are.
            if (args != null&&args.Length>0)
                value = string.Format(value, args);

            _stringBuilder.AppendLine(space + value);
        }

        string FormatValue(object o)
        {
            if (o == null)
                return ("null");

            // Short date in the current culture; the time part is dropped.
            if (o is DateTime)
                return (((DateTime)o).ToShortDateString());

            if (o is string)
                return string.Format("\"{0}\"", o);

            // A '\0' char prints as an empty value.
            if (o is char && (char)o == '\0')
                return string.Empty;

            if (o is ValueType)
                return (o.ToString());

            if (o is IEnumerable)
                return ("...");

            return ("{ }");
        }
    }
}
