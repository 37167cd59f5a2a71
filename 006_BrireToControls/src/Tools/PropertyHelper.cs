using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace BrireTo.Controls.Tools {
    /// <summary>
    /// Позволяет получить значения свойств по их имени и заданному экземпляру класса.
    /// </summary>
    /// <typeparam name="T">Тип экземпляра класса</typeparam>
    public class PropertyHelper<T> {
        /// <summary>
        /// Коллекция, содержащая методы получения значения свойств по его имени. Ключом является имя свойства.
        /// </summary>
        private Dictionary<string, Func<object, object>> _funcs;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="PropertyHelper{T}"/>.
        /// </summary>
        public PropertyHelper() {
            // Getters are compiled once here for every instance property, public or not, so
            // GetValue only does a dictionary lookup.
            _funcs = new Dictionary<string, Func<object, object>>();

            // Загружает методы получения значения свойств.
            foreach (PropertyInfo propertyInfo in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                // Indexers are named Item by default, and their getters take an index that the
                // one-argument delegate cannot pass. Any property named Item is skipped.
                if (propertyInfo.Name == "Item") {
                    // Пропускает индексные свойства.
                    continue;
                }

                _funcs.Add(propertyInfo.Name, PropertyGetImpl<Func<object, object>>(typeof(T), propertyInfo));
            }
        }

        /// <summary>
        /// Получает значение указанного свойства.
        /// </summary>
        /// <param name="target">Экземпляр класса, из которого нужно получить значение.</param>
        /// <param name="propertyName">Имя свойства.</param>
        public object GetValue(object target, string propertyName) {
            Func<object, object> func;
            // An unknown name returns null, the same result as a property whose value is null.
            if (!_funcs.TryGetValue(propertyName, out func)) {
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
        private TDelegate PropertyGetImpl<TDelegate>(Type source, PropertyInfo prop) where TDelegate : class {
            // Проверяет входной параметр
            if (prop?.GetMethod == null) {
                // A write-only property has no getter and yields a null delegate.
                return default;
            }

            // Создает параметр
            ParameterExpression parameter = Expression.Parameter(typeof(object), "source");

            // Создает вызов метода свойства
            Expression callMethod = Expression.Call(Expression.Convert(parameter, source), prop.GetMethod);

            // Expression trees do not box implicitly. A value-typed result must be converted to
            // object, the delegate's return type, or Lambda rejects the body.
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
        private Type GetDelegateReturnType<TDelegate>() where TDelegate : class {
            Type delegateType = typeof(TDelegate);
            MethodInfo delegateMethodInfo = CheckInvokeMethod(delegateType);
            return delegateMethodInfo.ReturnType;
        }

        /// <summary>
        /// Производит проверку наличия в типе делегата обязательного для делегата метода Invoke()
        /// </summary>
        /// <param name="delegateType">Тип делегата</param>
        /// <returns><see cref="MethodInfo"/> для метода Invoke() делегата</returns>
        private MethodInfo CheckInvokeMethod(Type delegateType) {
            // Every delegate type has Invoke, and its return type is what the compiled lambda must
            // produce.
            MethodInfo delegateMethodInfo = delegateType.GetMethod("Invoke");
            if (delegateMethodInfo == null) {
                throw new ArgumentException("TDelegate type do not have Invoke method. Check if delegate base class is " + typeof(Delegate).FullName + ".");
            }

            return delegateMethodInfo;
        }
    }
}
