// Stand-in for DuiHelpers' MVVM base class, its bound views under Mono: .NET's simple bindings
// listen to INotifyPropertyChanged and refresh every bound property of the object on any change;
// Mono's listen only to a "<property>Changed" event of the source. Each model gets such an event
// per property, raised by any PropertyChanged, so views bound to it refresh as on Windows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DuiHelpers.MVVM
{
    [TypeDescriptionProvider(typeof(ChangedEventsProvider))]
    public partial class ViewModelBase
    {
        private class ChangedEventsProvider : TypeDescriptionProvider
        {
            public ChangedEventsProvider() : base(TypeDescriptor.GetProvider(typeof(object)))
            {
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                return new Descriptor(base.GetTypeDescriptor(objectType, instance));
            }
        }

        private class Descriptor : CustomTypeDescriptor
        {
            public Descriptor(ICustomTypeDescriptor parent) : base(parent)
            {
            }

            public override EventDescriptorCollection GetEvents() => WithChanged(base.GetEvents());

            public override EventDescriptorCollection GetEvents(Attribute[] attributes) => WithChanged(base.GetEvents(attributes));

            private EventDescriptorCollection WithChanged(EventDescriptorCollection events)
            {
                return new EventDescriptorCollection(events.Cast<EventDescriptor>()
                    .Concat(GetProperties().Cast<PropertyDescriptor>().Select(p => new ChangedEvent(p.Name + "Changed"))).ToArray());
            }
        }

        private class ChangedEvent : EventDescriptor
        {
            // By the handler given, which a later lookup of the event may remove.
            private static readonly Dictionary<Delegate, PropertyChangedEventHandler> handlers = new Dictionary<Delegate, PropertyChangedEventHandler>();

            public ChangedEvent(string name) : base(name, null)
            {
            }

            public override Type ComponentType => typeof(ViewModelBase);
            public override Type EventType => typeof(EventHandler);
            public override bool IsMulticast => true;

            public override void AddEventHandler(object component, Delegate value)
            {
                PropertyChangedEventHandler handler = (sender, e) => ((EventHandler)value)(sender, e);
                lock (handlers)
                    handlers[value] = handler;
                ((ViewModelBase)component).PropertyChanged += handler;
            }

            public override void RemoveEventHandler(object component, Delegate value)
            {
                PropertyChangedEventHandler handler;
                lock (handlers)
                {
                    if (!handlers.TryGetValue(value, out handler))
                        return;
                    handlers.Remove(value);
                }
                ((ViewModelBase)component).PropertyChanged -= handler;
            }
        }
    }
}
