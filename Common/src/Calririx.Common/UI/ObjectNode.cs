/*
 * Builds a lazily expanded tree that describes an object. Each node holds a name and the object's
 * runtime type. Once expanded, a node also holds a text value and child nodes for every public
 * property and, for enumerables, every item. Expansion happens on the first read of Children, so
 * Value stays null until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Calririx.Common.UI
{
    public class ObjectNode
    {
        public ObjectNode(string name, object obj)
            : this(name, obj, 0)
        { }

        private ObjectNode(string name, object obj, int depth)
        {
            this.Name = name;
            // A null object leaves Type null; Value becomes "<null>" only when Children is read.
            if (obj == null) return;
            this.instance = obj;
            Type = obj.GetType();
        }

        public List<ObjectNode> Children
        {
            get
            {
                if (this.children == null)
                    this.ReadObject();
                return this.children;
            }
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public Type Type { get; private set; }

        object instance;
        List<ObjectNode> children;

        private void ReadObject()
        {
            this.children = new List<ObjectNode>();
            if (this.instance == null)
            {
                this.Value = "<null>";
                return;
            }
            // Strings become leaves, so neither their Length property nor their characters become
            // children.
            if (this.instance is string)
            {
                this.Value = this.instance.ToString();
                return;
            }
            var typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(this.instance);
            if (typeConverter.CanConvertTo(typeof(string)))
                this.Value = typeConverter.ConvertTo(this.instance, typeof(string)) as string;
            else
                this.Value = this.instance.ToString();

            var type = this.instance.GetType();
            var properties = type.GetProperties();

            // Each property getter runs here, so an exception thrown by one propagates out of
            // Children.
            foreach (var item in properties)
            {
                if (item.GetIndexParameters().Length == 0)
                    this.children.Add(new ObjectNode(item.Name, item.GetValue(this.instance, null)));
                else
                    this.children.Add(new ObjectNode(item.Name, "Evaluation is not supported"));
            }

            var enumerable = this.instance as IEnumerable; if (enumerable != null)
            {
                int index = 0;
                foreach (var item in enumerable)
                {
                    // Items are named by position, [0], [1] and so on, and follow the property
                    // nodes.
                    this.children.Add(new ObjectNode("[" + index + "]", item));
                    index++;
                }
            }
        }
    }
}
