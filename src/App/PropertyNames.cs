/*
 * Turns a lambda that reads one property into that property's PropertyInfo or its name, so callers
 * can refer to a property through an expression rather than a literal string. Every public method
 * funnels into GetProperty, and the name variants go through GetName as well.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace App
{
    public class PropertyNames
    {
        /// <summary>
        /// A value-type property read through Func&lt;T, object&gt; arrives wrapped in a Convert
        /// node, which is unwrapped here. Anything other than a plain member access fails with
        /// InvalidCastException, and so does a member that is a field rather than a property.
        /// </summary>
        private static PropertyInfo GetProperty(LambdaExpression expression)
        {
            MemberExpression memberExpression;
            if (expression.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)expression.Body;
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else
            {
                memberExpression = (MemberExpression)expression.Body;
            }
            return (PropertyInfo)memberExpression.Member;
        }

        /// <summary>
        /// Example: NameOf&lt;T&gt;(x =&gt; x.Count), where Count is an int property, comes in
        /// boxed, is unwrapped by GetProperty, and returns "Count".
        /// </summary>
        public static string NameOf<T>(Expression<Func<T, object>> expression)
        {
            return GetName(expression);
        }

        public static string NameOfResult<T, TResult>(Expression<Func<T, TResult>> expression)
        {
            return GetName(expression);
        }

        public static string NameOfGetter<TResult>(Expression<Func<TResult>> expression)
        {
            return GetName(expression);
        }

        private static string GetName(LambdaExpression expression)
        {
            return GetProperty(expression).Name;
        }

        public static PropertyInfo PropertyOf<T>(Expression<Func<T, object>> expression)
        {
            return GetProperty(expression);
        }

        public static PropertyInfo PropertyOfResult<T, TResult>(Expression<Func<T, TResult>> expression)
        {
            return GetProperty(expression);
        }

        public static PropertyInfo PropertyOfGetter<TResult>(Expression<Func<TResult>> expression)
        {
            return GetProperty(expression);
        }
    }
}
