/*
 * Bindable object with an explicit lifecycle: Initialize runs the subclass hook, and Uninitialize
 * runs its hook, then disposes every token registered through RegisterInitializeToken and empties
 * the set.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Dordalor.Client.UI.WPF.Framework
{
    public abstract class ActiveBindableObject : BindableObject
    {
        private readonly ISet<IDisposable> tokens = new HashSet<IDisposable>();

        public void Initialize()
        {
            OnInitialize();
        }

        public void Uninitialize()
        {
            OnUninitialize();

            // Tokens are disposed from a copied array in reverse enumeration order, and the set is
            // then cleared so that a later Uninitialize disposes nothing twice.
            var tokens = this.tokens.ToArray();
            for (int index = tokens.Length - 1; index >= 0; --index)
            {
                tokens[index].Dispose();
            }
            this.tokens.Clear();
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnUninitialize()
        {
        }

        protected void RegisterInitializeToken(IDisposable token)
        {
            if (token == null)
            {
                throw new ArgumentNullException("token");
            }

            tokens.Add(token);
        }
    }
}
