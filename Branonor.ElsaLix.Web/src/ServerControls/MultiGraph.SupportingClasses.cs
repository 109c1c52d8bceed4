using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// Stores data about a single data-entry
    /// </summary>
    [Serializable]
    public class MultiGraphItem
    {
        public string Text;
        /// <summary>
        /// Values and every entry it holds must be serializable, or serializing a MultiGraphItem
        /// fails despite the class attribute.
        /// </summary>
        public Hashtable Values;
        public int Index;
    }

    /// <summary>
    /// Contains a collection of data-series
    /// </summary>
    public class DataSeriesCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Returns one of the data-series
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DataSeries this[int index]
        {
            get
            {
                // The cast is needed because CollectionBase stores objects; an index outside 0 to
                // Count-1 throws ArgumentOutOfRangeException.
                return (DataSeries)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Adds a new data-series to the collection
        /// </summary>
        /// <param name="item"></param>
        public void Add(DataSeries item)
        {
            // CollectionBase rejects null, so a null series throws ArgumentNullException here, in
            // Insert and in the indexer setter.
            List.Add(item);
        }

        /// <summary>
        /// Inserts a data-series into the collection
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="item">The data-series object</param>
        public void Insert(int index, DataSeries item)
        {
            // An index equal to Count appends to the end; anything above Count throws.
            List.Insert(index, item);
        }

        /// <summary>
        /// Removes a data-series from the collection
        /// </summary>
        /// <param name="item">The data-series object</param>
        public void Remove(DataSeries item)
        {
            // CollectionBase throws ArgumentException when the series is not in the collection, so
            // check Contains first if that can happen.
            List.Remove(item);
        }

        /// <summary>
        /// Returns true if the specified data-series exists
        /// </summary>
        /// <param name="item">The data-series object</param>
        /// <returns></returns>
        public bool Contains(DataSeries item)
        {
            return List.Contains(item);
        }

        /// <summary>
        /// Returns the index of the given data-series
        /// </summary>
        /// <param name="item">The data-series object</param>
        /// <returns></returns>
        public int IndexOf(DataSeries item)
        {
            // Returns -1 when the series is not present.
            return List.IndexOf(item);
        }

        /// <summary>
        /// Copies the data-series into another array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public void CopyTo(DataSeries[] array, int index)
        {
            // Throws if the array, counted from the given index, has fewer free slots than Count.
            List.CopyTo(array, index);
        }
    }

    /// <summary>
    /// Represents a single data-series in a multigraph
    /// </summary>
    [
    ToolboxData("<{0}:DataSeries runat=server></{0}:DataSeries>"),
    Themeable(true)
    ]
    public class DataSeries : Control
    {
        #region Protected Variables

        /// <summary>
        /// These values live in plain fields rather than view state, so anything set from code is
        /// lost on postback and must be assigned again on every request.
        /// </summary>
        protected string cssClass;
        protected string lineImageDescending;
        protected string lineImageAscending;
        protected string lineImageFlat;
        protected string dataValueField;
        /// <summary>
        /// Color is a struct, so an unset colour is Color.Empty rather than null; test it with
        /// IsEmpty.
        /// </summary>
        protected Color backgroundColor;

        #endregion

        #region Properties

        [
        Description("The CSS class to use for a datapoint in the data-series"),
        Browsable(true),
        NotifyParentProperty(true)
        ]
        public string CssClass
        {
            get
            {
                return this.cssClass;
            }
            set
            {
                this.cssClass = value;
            }
        }

        [
        Description("The background-color to use for a bar in a bar-chart"),
        Browsable(true),
        NotifyParentProperty(true)
        ]
        public System.Drawing.Color BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
            set
            {
                this.backgroundColor = value;
            }
        }
        /// <summary>
        /// UrlProperty lets the designer offer a URL picker; the setter stores the value exactly as
        /// written.
        /// </summary>
        [
        Description("The filename to the image to use for a descending line in a line-graph"),
        Browsable(true),
        NotifyParentProperty(true),
        UrlProperty()
        ]
        public string LineImageDescending
        {
            get
            {
                return this.lineImageDescending;
            }
            set
            {
                this.lineImageDescending = value;
            }
        }

        [
        Description("The filename to the image to use for an ascending line in a line-graph"),
        Browsable(true),
        NotifyParentProperty(true),
        UrlProperty()
        ]
        public string LineImageAscending
        {
            get
            {
                return this.lineImageAscending;
            }
            set
            {
                this.lineImageAscending = value;
            }
        }

        [
        Description("The filename to the image to use for a flat line in a line-graph"),
        Browsable(true),
        NotifyParentProperty(true),
        UrlProperty()
        ]
        public string LineImageFlat
        {
            get
            {
                return this.lineImageFlat;
            }
            set
            {
                this.lineImageFlat = value;
            }
        }

        [
        Description("The name of the field in the datasource used to get the value for this data-series"),
        Browsable(true),
        NotifyParentProperty(true)
        ]
        public string DataValueField
        {
            get
            {
                return this.dataValueField;
            }
            set
            {
                this.dataValueField = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Passed as an argument to the ItemRetrieval Event.  Gives the event
    /// the ability to tell us if we've completed creating the Multi-Graph
    /// </summary>
    public class MultiGraphEventArgs : EventArgs
    {
        /// <summary>Has been user handled the creation of the control.</summary>
        public bool IsMultiGraphCreated = false;

        /// <summary>
        /// this is the table that defines the MultiGraph itself.  hook into his 
        /// tables info to sculpt its look.  this is provided by the caller.
        /// </summary>
        public Table Graph;

        /// <summary> provided by the caller </summary>
        public Panel[] DataPoints;

        /// <summary> provided by the caller</summary>
        public Panel[] DataLines;

        /// <summary>Provided by the caller, current item we're on.</summary>
        public MultiGraphItem Item;
    }
}
