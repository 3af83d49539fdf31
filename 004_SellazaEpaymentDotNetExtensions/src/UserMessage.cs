/*
 * Holds a user-facing message made of a type, an arbitrary content object, an optional issuer and
 * the name of the issuer's property it concerns, and reports changes to data-bound listeners. Each
 * property setter stores a new value only when it differs from the current one, then raises
 * PropertyChanged through NotifyPropertyChanged and OnPropertyChanged, so assigning the same value
 * raises nothing. Equality and hashing use the type, content and issuer, but not the property
 * name.
 */
using System;
using System.ComponentModel;

namespace Sellaza.Epayment.DotNetExtensions
{
    [Serializable]
    public class UserMessage : INotifyPropertyChanged
    {
        private MessageType type;
        private object content;
        private object issuer;
        
        private string propertyOfIssuer;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UserMessage() { }

        /// <summary>
        /// Assigns through the property setters, but no handler can be attached yet, so no listener
        /// sees these changes.
        /// </summary>
        public UserMessage(MessageType type, object content, object issuer = null, string propertyOfIssuer = null)
        {
            Type = type;
            Content = content;
            Issuer = issuer;

            PropertyOfIssuer = propertyOfIssuer;
        }

        public MessageType Type
        {
            get
            {
                return type;
            }
            set
            {
                if (value != type)
                {
                    type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }

        public object Content
        {
            get
            {
                return content;
            }
            set
            {
                // For object-typed values != compares references, so an equal but distinct
                // content, such as a second boxed 5, still counts as a change and raises the
                // event.
                if (value != content)
                {
                    content = value;
                    NotifyPropertyChanged("Content");
                }
            }
        }

        public object Issuer
        {
            get
            {
                return issuer;
            }
            set
            {
                if (value != issuer)
                {
                    issuer = value;
                    NotifyPropertyChanged("Issuer");
                }
            }
        }
        public string PropertyOfIssuer
        {
            get
            {
                return propertyOfIssuer;
            }
            set
            {
                // String != compares by value, so assigning an equal string raises nothing.
                if (value != propertyOfIssuer)
                {
                    propertyOfIssuer = value;
                    NotifyPropertyChanged("PropertyOfIssuer");
                }
            }
        }
        public override string ToString()
        {

            // Convert.ToString turns a null Content into an empty string, and a null Issuer adds
            // nothing after the label.
            return Type.ToString() + ": "
                + Convert.ToString(Content).RemoveEnd(".") + ". "
                + "Issuer: " + Issuer;
        }

        public override bool Equals(object obj)
        {
            bool isEqual = false;
            // The exact type test means an instance of a subclass never equals a UserMessage, even
            // with the same values.
            if (obj != null && obj.GetType() == typeof(UserMessage))
            {
                UserMessage compare = (UserMessage)obj;
                // Content goes through object.Equals, so two nulls or two equal values match,
                // while Issuer must be the same reference.
                isEqual = Type == compare.Type &&
                            object.Equals(Content, compare.Content) &&
                            Issuer == compare.Issuer;
            }

            return isEqual;

        }

        public override int GetHashCode()
        {
            // XORs the hashes of the three members Equals compares, with null counting as 0, so
            // equal messages hash alike.
            return Type.GetHashCode() ^ (Content != null ? Content.GetHashCode() : 0) ^ (Issuer != null ? Issuer.GetHashCode() : 0);
        }

        /// <summary>
        /// Handlers are left out of serialization, so a deserialized message starts with no
        /// subscribers.
        /// </summary>
        [field: NonSerialized]
        private event PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged"/> event
        /// with the provided arguments.
        /// </summary>
        /// <param name="e">Arguments of the event being raised.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The field is null whenever nobody has subscribed, including after deserialization,
            // so the check avoids a null call.
            if (propertyChanged != null)
                propertyChanged(this, e);
        }

        /// <summary>
        /// Attempts to raise the <see cref="INotifyPropertyChanged.PropertyChanged"/> event,
        /// with the given property name.
        /// </summary>
        /// <param name="propertyName">Name of the property that changed.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
