/*
 * Holds one data object of type T and exposes it through WrappedData, which is marked XmlIgnore so
 * XmlSerializer skips it.
 */
using System;
using System.Xml.Serialization;

namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses
{
    /// <summary>
    /// Zabaluje datovou třídu.
    /// </summary>
    public class XmlClassWrapper<T>
    {
        protected T data;

        public XmlClassWrapper(T wrappedData)
        {
            // Only the constructor rejects null; the WrappedData setter accepts any value.
            if (wrappedData == null) throw new ArgumentNullException();
            data = wrappedData;
        }

        [XmlIgnore]
        public T WrappedData
        {
            get { return this.data; }
            set { this.data = value; }
        }
    }
}
