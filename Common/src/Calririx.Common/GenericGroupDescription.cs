/*
 * Groups collection-view items under whatever name a caller-supplied function returns for each
 * item; the level and culture arguments are ignored.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Calririx.Common
{
    public class GenericGroupDescription : GroupDescription
    {
        Func<object, object> getNameFunc;

        public GenericGroupDescription(Func<object, object> getNameFunc)
        {
            this.getNameFunc = getNameFunc;
        }

        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            return getNameFunc(item);
        }
    }
}
