using System;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// A group of users a sync point can be shared with.
    /// </summary>
    public class Group
    {
        public Group(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Group(Rest.Group group)
            : this(group.Id, group.Name)
        {
        }

        public Guid Id { get; }

        public string Name { get; }

        public Rest.Group ToRest()
        {
            return new Rest.Group { Id = Id, Name = Name };
        }
    }
}
