/*
 * Guard helpers that the specification constructors call before storing their inputs. Each
 * overload throws ArgumentNullException when an argument is null, and otherwise returns without
 * effect.
 */
using System;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public class SpecificationValidator
    {
        /// <summary>
        /// Both children are checked in order, so when both are null the exception names leftChild.
        /// </summary>
        public static void Validate<T>(ISpecification<T> leftChild, ISpecification<T> rightChild) where T : class, new()
        {
            if (leftChild == null)
                throw new ArgumentNullException(nameof(leftChild));

            if (rightChild == null)
                throw new ArgumentNullException(nameof(rightChild));
        }

        public static void Validate<T>(ISpecification<T> originalSpecification) where T : class, new()
        {
            if (originalSpecification == null)
                throw new ArgumentNullException(nameof(originalSpecification));
        }

        /// <summary>
        /// The string becomes the exception's parameter name, so callers pass the nameof of their
        /// own argument.
        /// </summary>
        public static void Validate<T>(Expression<Func<T, bool>> predicate, string ArgumentNullExceptionMessage) where T : class, new()
        {
            if (predicate == null)
                throw new ArgumentNullException(ArgumentNullExceptionMessage);
        }
    }
}
