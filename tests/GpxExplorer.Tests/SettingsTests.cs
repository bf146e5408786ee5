/*
 * Checks that a new Settings object starts with its scalar defaults. First, a type description
 * provider is registered for all types, and it gives the types directly derived from PointStyle a
 * plain converter in place of their own description.
 */
using System;
using System.ComponentModel;
using Calririx.GpxExplorer.Workspace;
using Calririx.Maps;
using Xunit;

namespace Calririx.GpxExplorer.Tests
{
    public class SettingsTests
    {
        // The point styles hold WPF colours, which do not load under Mono: ApplicationSettingsBase only asks for their
        // converter, which is given here without loading them. Every other type keeps its own description.
        class PointStylesWithoutLoading : TypeDescriptionProvider
        {
            public PointStylesWithoutLoading() : base(TypeDescriptor.GetProvider(typeof(object))) { }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                // This matches only direct subclasses of PointStyle, because it checks BaseType
                // and not the whole inheritance chain.
                if (objectType.BaseType == typeof(PointStyle))
                    return new PlainTypeDescriptor();
                return base.GetTypeDescriptor(objectType, instance);
            }

            class PlainTypeDescriptor : CustomTypeDescriptor
            {
                public override TypeConverter GetConverter()
                {
                    // A base TypeConverter adds no conversions of its own.
                    return new TypeConverter();
                }
            }
        }

        [Fact]
        public void ScalarSettingsStartWithTheirDefaults()
        {
            // The provider is registered for object, so it is asked about every type, and it is
            // never removed, so it stays in place for later tests in the process.
            TypeDescriptor.AddProvider(new PointStylesWithoutLoading(), typeof(object));
            var settings = new Settings();

            Assert.True(settings.UpdateRequired);
            Assert.Equal(NetworkMode.Offline, settings.NetworkMode);
            Assert.True(settings.RoutePointsMultipleSelectionMode);
            Assert.True(settings.TrackPointsMultipleSelectionMode);
            Assert.True(settings.AutoCheckForNewVersion);
            Assert.True(settings.AskBeforeCheckForNewVersion);
            // The last check time defaults to the moment of construction, so it must fall within
            // the past minute.
            Assert.InRange(settings.LastCheckForNewVersion, DateTime.Now.AddMinutes(-1), DateTime.Now);
            // Language defaults to the invalid default name, meaning no language has been chosen.
            Assert.False(settings.Language.IsValid);
        }
    }
}
