/*
 * Provides the exceptions for a module that fails to load, including one that carries a second
 * exception raised while the first was being handled and prints both. It also keeps a process-wide
 * stack of cleanup handlers. The static constructor creates one uninitializer, which subscribes to
 * domain unload and process exit. On either event it runs every handler pushed through AddHandler
 * while holding a shared lock.
 */
namespace b
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;
    using System.Threading;
    using System.Runtime.CompilerServices;
    using System.Runtime.ConstrainedExecution;
    using System.Runtime.Serialization;


    [Serializable]
    internal class ModuleLoadException : Exception
    {
        /// <summary>
        /// This serialization constructor restores the base exception fields when the exception is
        /// deserialized.
        /// </summary>
        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ModuleLoadException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Fixed text describing a failure that followed the primary load failure.
        /// </summary>
        public const string Nested =
            "A nested exception occurred after the primary exception " +
            "that caused the C++ module to fail to load.\n";
    }


    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // The field name and type match what GetObjectData writes, so a serialized instance
            // comes back with its nested exception.
            string field_name;
            Type field_type = typeof(Exception);
            field_name = "NestedException";
            NestedException = (Exception)info.GetValue(field_name, field_type);
        }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException,
            Exception nestedException) :
                base(message, innerException)
        {
            NestedException = nestedException;
        }

        /// <summary>
        /// Backs NestedException; InnerException itself stays in the base class.
        /// </summary>
        Exception m_innerException;
        public Exception NestedException
        {
            get { return m_innerException; }
            set { m_innerException = value; }
        }

        /// <summary>
        /// The placeholders are the type, message, primary exception text and nested exception
        /// text, in that order, each block between start and end markers.
        /// </summary>
        private const string formatString =
            "\n" +
            "{0}: {1}\n" +
            "--- Start of primary exception ---\n" +
            "{2}\n" +
            "--- End of primary exception ---\n\n" +
            "--- Start of nested exception ---\n" +
            "{3}\n" +
            "--- End of nested exception ---\n";

        public override string ToString()
        {
            object[] formatParameters;
            string innerException;
            string nestedException;

            // A missing exception becomes an empty string, so the markers still print. For
            // example, with no nested exception, an empty line sits between the nested markers.
            innerException = InnerException != null ? InnerException.ToString() : string.Empty;
            nestedException = NestedException != null ? NestedException.ToString() : string.Empty;

            // Type is formatted through its ToString, which gives the full type name.
            formatParameters = new object[] { GetType(), Message ?? string.Empty, innerException ?? string.Empty, nestedException ?? string.Empty };

            return string.Format(formatString, formatParameters);
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call writes the standard exception fields first, then the nested exception
            // is added under the name the serialization constructor reads.
            base.GetObjectData(info, context);

            string fieldName;
            Exception fieldValue;
            Type fieldType = typeof(Exception);

            fieldName = "NestedException";
            fieldValue = NestedException;

            info.AddValue(fieldName, fieldValue, fieldType);
        }
    }

    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Shared lock guarding the handler stack during both registration and the unload run.
        /// </summary>
        private static object @lock;
        /// <summary>
        /// The single instance, created by the static constructor.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is created first so it exists before the instance subscribes to events
            // whose handler takes it.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One delegate is subscribed to both events, so either one triggers the same run over
            // the stack.
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        #region Methods

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // lockTaken records whether Monitor.Enter acquired the lock, so finally releases only
            // a lock that was taken.
            bool lockTaken = false;
            // This marks the try/finally as a constrained execution region, so the finally is
            // prepared ahead and the release can still run under resource pressure.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // The handler is prepared now so that calling it during unload does not need
                // compiling then.
                RuntimeHelpers.PrepareDelegate(handler);
                base.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Stack enumeration starts at the top, so handlers run in reverse order of
                // registration, and they stay on the stack afterwards.
                foreach (EventHandler handler in this)
                {
                    // If a handler throws, the remaining handlers are skipped, and the exception
                    // propagates after finally releases the lock.
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        #endregion
    }
}
