/*
 * Adapts a geocache record from the GPX serialization classes to the GeocacheInfo model. Every
 * property reads and writes the wrapped cache record directly and then raises a change
 * notification, so edits made here are in the record that GetUnderlayingObject returns for
 * writing. Text fields pass through unchanged. Terrain and Difficulty also mark their values as
 * specified. The container and type strings are translated to and from the GeocacheSize and
 * GeocacheType enums, matching case-insensitively on read.
 */
using System;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Calririx.GpxExplorer.Data.GPX
{
  public class GpxGeocache : GeocacheInfo, IGpxObject
  {
    private cache data;

    public GpxGeocache(cache data)
    {
      this.data = data;
      // Trims the stored name in place; a null name stays null because of the null-conditional
      // call.
      this.data.name = data.name?.Trim();
    }


    /// <summary>
    /// Starts from an empty cache record, so the text getters return null until set.
    /// </summary>
    public GpxGeocache()
      : this(new cache())
    { }

    #region IGpxObject Members

    public object GetUnderlayingObject()
    {
      // Returns the record that all the properties below read and write.
      return data;
    }

    #endregion

    public override string ID
    {
      get
      {
        return data.guid;
      }
      set
      {
        data.guid = value;
			  OnPropertyChanged("ID");
      }
    }

    public override string Name
    {
      get
      {
        return data.name;
      }
      set
      {
        data.name = value;
				OnPropertyChanged("Name");
      }
    }

    public override float Terrain
    {
      get
      {
        return (float)data.terrain;
      }
      set
      {
        // Setting the Specified flag makes XmlSerializer write the element; without it, a newly
        // set terrain would be left out of the output.
        data.terrain = value;
        data.terrainSpecified = true;
				OnPropertyChanged("Terrain");
      }
    }

    public override float Difficulty
    {
      get
      {
        return (float)data.difficulty;
      }
      set
      {
        // As with Terrain, the flag must be set for the value to be serialized.
        data.difficulty = value;
        data.difficultySpecified = true;
				OnPropertyChanged("Difficulty");
      }
    }


    public override string HtmlShort
    {
      get
      {
        // A missing description element reads as null; the setter creates the element on demand,
        // even when the new value is null.
        if (data.short_description == null)
        {
          return null;
        }
        return data.short_description.Value;
      }
      set
      {
        if (data.short_description == null)
        {
          data.short_description = new cacheShort_description();
				}
				data.short_description.Value = value;
				OnPropertyChanged("HtmlShort");
      }
    }

    public override string HtmlBody
    {
      get
      {
        if (data.long_description == null)
        {
          return null;
        }
        return data.long_description.Value;
      }
      set
      {
        if (data.long_description == null)
        {
          data.long_description = new cacheLong_description();
        }
        data.long_description.Value = value;
				OnPropertyChanged("HtmlBody");
      }
    }

    public override string Author
    {
      get
      {
        return data.placed_by;
      }
      set
      {
        data.placed_by = value;
				OnPropertyChanged("Author");
      }
    }


    public override string Hint
    {
      get
      {
        return data.encoded_hints;
      }
      set
      {
        data.encoded_hints = value;
				OnPropertyChanged("Hint");
      }
    }


    public override GeocacheSize? Size
    {
      get
      {
        // ToLower makes reading case-insensitive, so "MICRO" and "micro" both give Micro. A
        // missing or unrecognised container gives null.
        switch (data.container?.ToLower())
        {
          case "micro":
            return GeocacheSize.Micro;
          
          case "small":
            return GeocacheSize.Small;
          
          case "not chosen":
            return GeocacheSize.NotChosen;
          
          case "regular":
            return GeocacheSize.Regular;
          
          case "large":
            return GeocacheSize.Large;
          
          default:
            return null;
        }
      }
      set
      {
        if (value == null)
        {
          data.container = null;
        }
        else
        {
          if (value.Value == GeocacheSize.Micro)
          {
            data.container = "Micro";
          }
          else if (value.Value == GeocacheSize.Small)
          {
            data.container = "Small";
          }
          else if (value.Value == GeocacheSize.Regular)
          {
            data.container = "Regular";
          }
          else if (value.Value == GeocacheSize.Large)
          {
            data.container = "Large";
          }
          else if (value.Value == GeocacheSize.NotChosen)
          {
            data.container = "Not chosen";
          }
          else
          {
            data.container = null;
          }
        }
				OnPropertyChanged("Size");
      }
    }

    public override GeocacheType? Type
    {
      get
      {
        // "unknown cache" maps to Puzzle, not to GeocacheType.Unknown; strings outside this list
        // read as null.
        switch (data.type?.ToLower())
        {
          case "traditional cache":
            return GeocacheType.Traditional;

          case "multi-cache":
            return GeocacheType.Multi;

          case "unknown cache":
            return GeocacheType.Puzzle;

          case "wherigo cache":
            return GeocacheType.Wherigo;

          case "event":
            return GeocacheType.Event;

          case "mega event":
            return GeocacheType.MegaEvent;

          case "earth cache":
            return GeocacheType.EarthCache;

          case "webcam cache":
            return GeocacheType.Webcam;

          default:
            return null;
        }
      }
      set
      {
        if (value == null)
        {
          data.type = null;
        }

        // A null value, Unknown and any unlisted value all clear the type, which then reads back
        // as null rather than Unknown. Webcam, for example, is written as "Webcam cache" and read
        // back through its lower-cased form.
        switch (value ?? GeocacheType.Unknown)
        {
          case GeocacheType.Unknown:
            data.type = null;
            break;

          case GeocacheType.Traditional:
            data.type = "Traditional Cache";
            break;

          case GeocacheType.Multi:
            data.type = "Multi-cache";
            break;

          case GeocacheType.Puzzle:
            data.type = "Unknown Cache";
            break;

          case GeocacheType.Wherigo:
            data.type = "Wherigo Cache";
            break;

          case GeocacheType.Event:
            data.type = "Event";
            break;

          case GeocacheType.MegaEvent:
            data.type = "Mega Event";
            break;

          case GeocacheType.EarthCache:
            data.type = "Earth Cache";
            break;

          case GeocacheType.Webcam:
            data.type = "Webcam cache";
            break;

          default:
            data.type = null;
            break;
        }
				OnPropertyChanged("Type");
			}
    }


  }


}
