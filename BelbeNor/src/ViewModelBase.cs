using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor.Config;

namespace BelbeNor
{
    /// <summary>
    /// Базовый класс моделей и настроек: уведомление об изменении свойств и сохранение
    /// открытых свойств по имени для ISerializable наследников.
    /// </summary>
    [Serializable]
    public class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Handlers are not serialized with the model, so after deserialization the event is empty
        /// until listeners subscribe again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public ViewModelBase()
        {
        }

        /// <summary>
        /// Конструктор десериализации: читает то, что записал GetObjectData.
        /// </summary>
        protected ViewModelBase(SerializationInfo info, StreamingContext context)
        {
            // This runs before the derived constructor body, so property setters called here must
            // not depend on state that body sets up.
            GetSerializable(info, context);
        }

        #region PropertyChanged

        /// <summary>
        /// CallerMemberName supplies the caller's name. Passing null explicitly is read by WPF
        /// bindings as "all properties changed".
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The ?. operator reads the delegate once, so a handler removed between the check and
            // the call does not cause a NullReferenceException.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(GetPropertyName(property));
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(GetPropertyName(property));
        }

        protected static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            // For example, () => Price yields "Price". A UnaryExpression wraps the member when the
            // property is converted to T, such as an int property passed as object. Any other body
            // returns null.
            var body = property.Body as MemberExpression ?? (property.Body as UnaryExpression)?.Operand as MemberExpression;
            return body?.Member.Name;
        }

        #endregion

        #region Set

        /// <summary>
        /// Записать значение в поле и уведомить, если оно изменилось.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // The comparison is exact, so 0.1 + 0.2 against 0.3 counts as a change; use IsModDif
            // when a tolerance is wanted. NaN equals NaN here, so assigning NaN again does not
            // notify.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            // Set returns true only on an actual change, so callers can make follow-up work
            // conditional on it.
            return true;
        }

        /// <summary>
        /// The overloads below only forward to Set and must keep its behaviour.
        /// </summary>
        protected bool RaiseAndSetIfChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return Set(ref field, value, propertyName);
        }

        protected bool Set<T>(ref T field, T value, Expression<Func<T>> property)
        {
            return Set(ref field, value, GetPropertyName(property));
        }

        protected bool Set<T>(string propertyName, ref T field, T value)
        {
            return Set(ref field, value, propertyName);
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return Set(ref field, value, propertyName);
        }

        protected bool SetField<T>(ref T field, T value, Expression<Func<T>> property)
        {
            return Set(ref field, value, GetPropertyName(property));
        }

        protected bool SetValue<T>(T value, ref T field, [CallerMemberName] string propertyName = null)
        {
            return Set(ref field, value, propertyName);
        }

        protected bool SetProperty<T>(ref T field, T value, Expression<Func<T>> property)
        {
            return Set(ref field, value, GetPropertyName(property));
        }

        /// <summary>
        /// Присвоить значение всегда и уведомить об изменении.
        /// </summary>
        protected void SetProperty<T>(string propertyName, out T field, T value)
        {
            // This notifies even when the new value equals the old one.
            field = value;
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Разница двух чисел не больше погрешности: значение не изменилось.
        /// </summary>
        protected static bool IsModDif(double oldValue, double newValue)
        {
            // The comparison is strict <, so a difference exactly equal to MyEpsilon counts as a
            // change. NaN on either side also counts as a change.
            return Math.Abs(oldValue - newValue) < CfgBelbeNor.MyEpsilon;
        }

        #endregion

        #region Serializable

        /// <summary>
        /// Записывает открытые свойства (с get и set, без XmlIgnore) под их именами.
        /// Имена, уже записанные наследником, не повторяются.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Names already in info win. A derived class must add its own entries before calling
            // this method, because adding them afterwards makes AddValue throw on the duplicate
            // name.
            var written = new HashSet<string>();
            foreach (SerializationEntry entry in info)
                written.Add(entry.Name);

            foreach (var property in GetSerializableProperties())
            {
                if (written.Contains(property.Name)) continue;
                var value = property.GetValue(this, null);
                // A null value is written. A non-null value whose runtime type is not serializable
                // is skipped, so that property keeps its default on load.
                if (value != null && !value.GetType().IsSerializable) continue;
                info.AddValue(property.Name, value);
            }
        }

        /// <summary>
        /// Читает записанные свойства по имени; свойства, которых нет в потоке, не меняются.
        /// </summary>
        protected void GetSerializable(SerializationInfo info, StreamingContext context)
        {
            // Indexer assignment is used so that two properties with one name keep the last one
            // instead of throwing.
            var properties = new Dictionary<string, PropertyInfo>();
            foreach (var property in GetSerializableProperties())
                properties[property.Name] = property;

            foreach (SerializationEntry entry in info)
            {
                PropertyInfo property;
                // Entries with no matching public read/write property are ignored, so data holding
                // removed properties still loads.
                if (!properties.TryGetValue(entry.Name, out property)) continue;
                try
                {
                    var value = entry.Value;
                    // When the stored type differs from the property type, enums are parsed from
                    // the value's text, for example "Spot" or "0". Other values go through
                    // Convert.ChangeType, so int 5 becomes 5.0 for a double property, and a
                    // Nullable target converts to its underlying type.
                    if (value != null && !property.PropertyType.IsInstanceOfType(value))
                        value = property.PropertyType.IsEnum
                            ? Enum.Parse(property.PropertyType, value.ToString())
                            : Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
                    property.SetValue(this, value, null);
                }
                catch (Exception ex)
                {
                    // A bad entry is logged and skipped, and the remaining entries still load.
                    WriteLogErrorInFile(string.Format("{0}.{1} {2}", GetType().Name, entry.Name, ex.Message));
                }
            }
        }

        private IEnumerable<PropertyInfo> GetSerializableProperties()
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers and read-only or write-only properties cannot round-trip, so they are
                // left out.
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0) continue;
                // GetSetMethod() returns only a public setter, so a property with a private set is
                // skipped even though CanWrite is true.
                if (property.GetSetMethod() == null || property.IsDefined(typeof(XmlIgnoreAttribute), true)) continue;
                yield return property;
            }
        }

        /// <summary>
        /// Дописать ошибку в файл ErrorLog.txt рядом с программой.
        /// </summary>
        protected static void WriteLogErrorInFile(string message)
        {
            try
            {
                // Only IOException is caught here; other exceptions, such as
                // UnauthorizedAccessException, reach the caller.
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt"),
                    DateTime.Now + " " + message + Environment.NewLine);
            }
            catch (IOException)
            {
            }
        }

        #endregion
    }
}
