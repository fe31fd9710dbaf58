/*
 * Declares per-property validation: messages are kept in Errors keyed by a property-name string,
 * added, removed, queried by message type, and produced by running a delegate through
 * ValidateProperty. IValidationMessage exposes only read-only text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IValidatable
    {
        Dictionary<string, List<IValidationMessage>> Errors { [MethodImpl(MethodImplOptions.NoInlining)]get; }
        /// <summary>
        /// params allows several names in one call, or none, which passes an empty array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void RegisterProperty(params string[] propertyName);
        [MethodImpl(MethodImplOptions.NoInlining)]
        void AddValidationMessage(IValidationMessage message, string property = "");
        /// <summary>
        /// Takes the message as a string, not the IValidationMessage object given to
        /// AddValidationMessage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void RemoveValidationMessage(string message, string property = "");
        [MethodImpl(MethodImplOptions.NoInlining)]
        void RemoveValidationMessages(string property = "");
        /// <summary>
        /// T must be a concrete type with a public parameterless constructor, so an interface
        /// cannot be passed as T.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool HasValidationMessageType<T>(string property = "") where T : IValidationMessage, new();
        [MethodImpl(MethodImplOptions.NoInlining)]
        IValidationMessage ValidateProperty(Func<string, IValidationMessage> validationDelegate,
            string failureMessage,
            string propertyName = "");
    }
    public interface IValidationMessage
    {
        string Message { [MethodImpl(MethodImplOptions.NoInlining)]get; }
    }
}
