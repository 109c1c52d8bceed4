using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Security.Permissions;

namespace Branonor.ElsaLix.Web.ServerControls.Design
{
    // Declaring that our Control Designer implements the IDataSourceProvider interface
    // tells the Visual Studio .NET design surface that our server control supports
    // data-binding display, and that the control's DataSource property should be
    // set to the component that implements the IDataSourceProvider interface.
    public class MultiGraphDesigner : ControlDesigner, IDataSourceProvider
    {
        /// <summary>
        /// Reset to null by OnDataSourceChanged. While it is null, GetDesignTimeDataSource builds a
        /// table from the graph's current field settings.
        /// </summary>
        private DataTable designTimeDataTable;

        #region Properties

        /// <summary>
        /// This is the actual data source property
        /// </summary>
        public string DataSource
        {
            // Returns the binding expression, or an empty string when unbound, never null.
            // Initialize reads its Length.
            get
            {
                // Returns the expression the data source is bound to

                DataBinding binding = DataBindings["DataSource"];

                if (binding != null)
                {
                    return binding.Expression;
                }

                return String.Empty;
            }

            set
            {
                // Null and empty are treated alike: the binding is removed and the getter returns
                // an empty string again.
                if ((value == null) || (value.Length == 0))
                {
                    // If we are being passed an empty value then we should just
                    // remove the DataSource property from the DataBindings list.

                    DataBindings.Remove("DataSource");
                }
                else
                {
                    // Now let's get the DataSource property's DataBinding, if there
                    // already is one, we'll just modify it, otherwise we'll have to
                    // create a new DataBinding for the DataSource property.

                    DataBinding binding = DataBindings["DataSource"];

                    if (binding == null)
                    {
                        // We're setting a datasource binding for the first
                        // time, so we'll need to create a new DataBinding.

                        binding = new DataBinding(
                            "DataSource", typeof(IEnumerable), value);
                    }
                    else
                    {
                        // We only need to update the Expression of the DataBinding
                        // if we're simply changing the datasource.

                        binding.Expression = value;
                    }

                    DataBindings.Add(binding);
                }

                // Clear the cached design-time data
                OnDataSourceChanged();
            }
        }
        #endregion

        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            // We need the DataSource property to be set so the Visual Studio .NET designer
            // allows us to display design-time data.
            // So we'll grab the DataSource property and see if it is null, after which we'll
            // add a TypeConverter attribute for type
            // "System.Web.UI.Design.DataSourceConverter", and create a new property descriptor
            // from it to replace the old one.

            PropertyDescriptor pd = (PropertyDescriptor)properties["DataSource"];

            if (pd == null)
            {
                pd = TypeDescriptor.CreateProperty(GetType(), pd, new Attribute[] { new TypeConverterAttribute(typeof(DataSourceConverter)) });

                // Put the new property descriptor into the descriptor collection
                properties["DataSource"] = pd;
            }
        }

        #region IDataSourceProvider Members

        IEnumerable IDataSourceProvider.GetResolvedSelectedDataSource()
        {
            // Returns the selected data source as an enumerable object

            return (System.Collections.IEnumerable)((IDataSourceProvider)this).GetSelectedDataSource();
        }

        /// <summary>
        /// Treats the binding expression as a component name in the design container. Returns null
        /// when unbound, when there is no site or container, or when that component is not
        /// IEnumerable.
        /// </summary>
        object IDataSourceProvider.GetSelectedDataSource()
        {
            object dataSource = null;
            string dataSourceID = null;

            DataBinding binding = DataBindings["DataSource"];

            if (binding != null)
            {
                dataSourceID = binding.Expression;
            }
            else
            {
                dataSourceID = null;
            }

            if (dataSourceID != null)
            {
                // We've been data bound to a component, so we'll look it up by name
                // in the site's container.

                ISite site = Component.Site;

                if (site != null)
                {
                    IContainer container = (IContainer)site.GetService(typeof(IContainer));

                    if (container != null)
                    {
                        IComponent component = container.Components[dataSourceID];

                        if (component is IEnumerable)
                        {
                            dataSource = component;
                        }
                    }
                }
            }
            return dataSource;
        }

        #endregion

        /// <summary>
        /// Builds one string column named by DataTextField plus one float column per series.
        /// Example: text field "Name" with series "Passed" and "Failed" gives Name, Passed and
        /// Failed, filled with sample rows. Two series with the same field name make Columns.Add
        /// throw DuplicateNameException. An empty series field gets a default column name.
        /// </summary>
        protected IEnumerable GetDesignTimeDataSource(int minimumRows)
        {
            ((IDataSourceProvider)this).GetResolvedSelectedDataSource();

            DataTable dataTable = this.designTimeDataTable;

            if (dataTable == null)
            {
                MultiGraph multiGraph = (MultiGraph)this.Component;
                dataTable = new DataTable(multiGraph.DataMember);
                dataTable.Columns.Add(multiGraph.DataTextField, typeof(string));
                for (int i = 0; i < multiGraph.DataSeriesItems.Count; i++)
                    dataTable.Columns.Add(multiGraph.DataSeriesItems[i].DataValueField, typeof(float));
            }

            return DesignTimeData.GetDesignTimeDataSource(dataTable, minimumRows);
        }

        /// <summary>
        /// Live-data loading is requested only if a DataSource binding already exists when the
        /// designer starts.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // This sets the designer to request that it fetch live data if the
            // control is bound to a datasource but its placeholder is not being displayed.

            SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, (DataSource.Length != 0));

            // This allows us to host user control templates for basic template editing support
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        public override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // A null Member means the whole component changed, and that does not reset the sample
            // table. Only DataSource and DataMember changes reset it.
            if (e.Member != null)
            {
                string propertyName = e.Member.Name;
                if (propertyName.Equals("DataSource") || propertyName.Equals("DataMember"))
                {
                    OnDataSourceChanged();
                }
            }

            base.OnComponentChanged(sender, e);
        }

        /// <summary>
        /// This method is called whenever the control's DataSource property has changed.
        /// </summary>
        protected virtual void OnDataSourceChanged()
        {
            this.designTimeDataTable = null;
        }

        // Displays a placeholder when the graph is not fully configured,
        // otherwise renders it bound to design-time data.
        public override String GetDesignTimeHtml()
        {
            MultiGraph multiGraph = (MultiGraph)this.Component;
            string designHtml = null;

            // The checks run in order and only the first failure is shown. Only the first series
            // is checked for a value field.
            if (multiGraph.DataMember == null || multiGraph.DataMember == "")
            {
                return CreatePlaceHolderDesignTimeHtml("Cannot display design-time graph without a datamember set");
            }
            if (multiGraph.DataSeriesItems == null || multiGraph.DataSeriesItems.Count == 0)
            {
                return CreatePlaceHolderDesignTimeHtml("Cannot display design-time graph without at least one data series being configured");
            }
            if (multiGraph.DataSeriesItems[0].DataValueField == null || multiGraph.DataSeriesItems[0].DataValueField == "")
            {
                return CreatePlaceHolderDesignTimeHtml("Cannot display design-time graph without a value field set for at least one data series");
            }
            if (multiGraph.DataTextField == null || multiGraph.DataTextField == "")
            {
                return CreatePlaceHolderDesignTimeHtml("Cannot display design-time graph without a text field set");
            }
                       
            // Asks for at least 20 sample rows.
            IEnumerable ds = this.GetDesignTimeDataSource(20);
            // The finally clears the sample source even if DataBind or rendering throws, so the
            // component is never left holding design-time data.
            try
            {
                multiGraph.DataSource = ds;
                multiGraph.DataBind();
                designHtml = base.GetDesignTimeHtml();
            }
            finally
            {
                multiGraph.DataSource = null;
            }

            return designHtml;
        }
    }
}
