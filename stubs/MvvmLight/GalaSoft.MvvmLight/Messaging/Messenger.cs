// Stands in for GalaSoft MvvmLight's Messaging.Messenger (written from the callers): a message of type T goes to every
// recipient registered for T.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalaSoft.MvvmLight.Messaging
{
    public class Messenger
    {
        public static Messenger Default { get; } = new Messenger();

        /// <summary>
        /// Recipients and actions are held strongly here, while MvvmLight's Messenger keeps weak
        /// references, so a recipient that never unregisters stays alive.
        /// </summary>
        private readonly List<(object Recipient, Type Type, Delegate Action)> _registrations = new List<(object, Type, Delegate)>();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_registrations)
                _registrations.Add((recipient, typeof(TMessage), action));
        }

        public void Send<TMessage>(TMessage message)
        {
            List<Delegate> actions;
            lock (_registrations)
                actions = _registrations.Where(r => r.Type == typeof(TMessage)).Select(r => r.Action).ToList();
            foreach (Action<TMessage> action in actions)
                action(message);
        }

        public void Unregister(object recipient)
        {
            lock (_registrations)
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient, recipient));
        }

        public void Unregister<TMessage>(object recipient)
        {
            lock (_registrations)
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient, recipient) && r.Type == typeof(TMessage));
        }
    }
}
