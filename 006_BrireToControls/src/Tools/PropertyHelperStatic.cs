using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace BrireTo.Controls.Tools {
    /// <summary>
    /// Статические методы работы со свойствами объектов.
    /// </summary>
    public static class PropertyHelperStatic {
        /// <summary>
        /// Словарь, содержащий карту для каждого типа.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, Func<object, object>>> _map;

        /// <summary>
        /// Инициализирует статические поля класса <see cref="PropertyHelperStatic"/>.
        /// </summary>
        static PropertyHelperStatic() {
            // Per-type cache of getters, filled lazily by GetValue. It is a plain Dictionary with
            // no lock, so calls must not overlap across threads.
            _map = new Dictionary<Type, Dictionary<string, Func<object, object>>>();
        }

        /// <summary>
        /// Получает значение указанного свойства.
        /// </summary>
        /// <param name="target">Экземпляр класса, из которого нужно получить значение.</param>
        /// <param name="propertyName">Имя свойства.</param>
        public static object GetValue(this object target, string propertyName) {
            // A null target throws NullReferenceException here. The runtime type, not the static
            // one, selects the cache.
            Type type = target.GetType();

            Dictionary<string, Func<object, object>> dictionary;
            // The first call for a type creates its empty name map.
            if (!_map.TryGetValue(type, out dictionary)) {
                _map.Add(type, dictionary = new Dictionary<string, Func<object, object>>());
            }

            Func<object, object> func;
            if (!dictionary.TryGetValue(propertyName, out func)) {
                // Properties are looked up on demand, one name at a time, and only the property
                // actually requested is compiled.
                PropertyInfo propertyInfo = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (propertyInfo == null) {
                    // A miss is cached as null, so later calls with the same name skip reflection.
                    dictionary.Add(propertyName, null);
                    return null;
                }

                dictionary.Add(propertyName, func = PropertyGetImpl<Func<object, object>>(type, propertyInfo));
            }

            // Null stands for a missing property or one without a getter. Both return null.
            if (func == null) {
                return null;
            }

            return func(target);
        }

        /// <summary>
        /// Возвращает экземпляр делегата, который воздействует на свойства с указанными сигнатурами методов.
        /// </summary>
        /// <typeparam name="TDelegate">Тип делегата</typeparam>
        /// <param name="source">Тип класса, который собираются использовать с делегатом</param>
        /// <param name="prop">Свойство</param>
        /// <returns>Экземпляр делегата</returns>
        private static TDelegate PropertyGetImpl<TDelegate>(Type source, PropertyInfo prop) where TDelegate : class {
            // Проверяет входной параметр
            if (prop?.GetMethod == null) {
                return default;
            }

            // Создает параметр
            ParameterExpression parameter = Expression.Parameter(typeof(object), "source");

            // Создает вызов метода свойства
            Expression callMethod = Expression.Call(Expression.Convert(parameter, source), prop.GetMethod);

            // Value-typed results need an explicit conversion to object, since expression trees do
            // not box implicitly.
            if (!prop.PropertyType.GetTypeInfo().IsClass) {
                // Значение возвращаемого типа (prop) является структурой, тогда используется упаковка, которую нужно отменить
                callMethod = Expression.Convert(callMethod, GetDelegateReturnType<TDelegate>());
            }

            // Создает лямбду и возвращает созданный экземпляр делегата
            return Expression.Lambda<TDelegate>(callMethod, parameter).Compile();
        }

        /// <summary>
        /// Возвращает тип возвращаемого значения указанного делегата
        /// </summary>
        /// <typeparam name="TDelegate">Тип объекта делегата</typeparam>
        /// <returns>Тип возвращаемого значения указанного делегата</returns>
        private static Type GetDelegateReturnType<TDelegate>() where TDelegate : class {
            Type delegateType = typeof(TDelegate);
            MethodInfo delegateMethodInfo = CheckInvokeMethod(delegateType);
            return delegateMethodInfo.ReturnType;
        }

        /// <summary>
        /// Производит проверку наличия в типе делегата обязательного для делегата метода Invoke()
        /// </summary>
        /// <param name="delegateType">Тип делегата</param>
        /// <returns><see cref="MethodInfo"/> для метода Invoke() делегата</returns>
        private static MethodInfo CheckInvokeMethod(Type delegateType) {
            MethodInfo delegateMethodInfo = delegateType.GetMethod("Invoke");
            if (delegateMethodInfo == null) {
                throw new ArgumentException("TDelegate type do not have Invoke method. Check if delegate base class is " + typeof(Delegate).FullName + ".");
            }

            return delegateMethodInfo;
        }
    }
}
