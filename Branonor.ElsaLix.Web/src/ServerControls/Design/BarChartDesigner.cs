using System;
using System.Web.UI;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.ComponentModel.Design;
using System.Web.UI.Design;

namespace Branonor.ElsaLix.Web.ServerControls.Design
{
    /// <summary>
    /// Designer For the BarChart control
    /// </summary>
    public class BarChartDesigner : ControlDesigner, IDataSourceProvider
    {
        // used to hold fake design-time data
        private DataTable designTimeDataTable;

        // This property is both available as a designer property and as an implementation
        // for IDataSourceProvider
        public string DataSource
        {
            get
            {
                DataBinding binding = DataBindings["DataSource"];
                if (binding != null)
                {
                    return binding.Expression;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if (value == null || value.Length == 0)
                {
                    DataBindings.Remove("DataSource");
                }
                else
                {
                    DataBinding binding = DataBindings["DataSource"];
                    if (binding == null)
                    {
                        binding = new DataBinding("DataSource", typeof(IEnumerable), value);
                    }
                    else
                    {
                        binding.Expression = value;
                    }
                    DataBindings.Add(binding);
                }

                // update the design-time rendering of the control
                OnDataSourceChanged();
            }
        }

        // this method is used to add our DataSource property
        // as a sited property so that it can show up in the 
        // Property Browser VS.NET
        // We need to create a type descriptor here because the Web Forms Designer
        // only knows to show EnableViewState, ID, and Visible
        // this make sure that the user is presented with a list of available datasources
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            PropertyDescriptor property = (PropertyDescriptor)properties["DataSource"];
            if (property == null)
            {
                property = TypeDescriptor.CreateProperty(
                    this.GetType(),
                    property,
                    new Attribute[] {
                              new System.ComponentModel.TypeConverterAttribute(typeof(DataSourceConverter))
                          }
                    );
                properties["DataSource"] = property;
            }
        }

        // <summary>
        // Returns the resolved data source.
        // </summary>
        IEnumerable IDataSourceProvider.GetResolvedSelectedDataSource()
        {
            return (IEnumerable)((IDataSourceProvider)this).GetSelectedDataSource();
        }

        // <summary>
        // Returns the unresolved data source.
        // </summary>
        object IDataSourceProvider.GetSelectedDataSource()
        {
            object dataSource = null;
            string dataSourceID = null;
            DataBinding binding = DataBindings["DataSource"];
            if (binding != null)
            {
                dataSourceID = binding.Expression;
            }
            if (dataSourceID != null)
            {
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

        // This method is used to create the fake design-time data source.
        protected IEnumerable GetDesignTimeDataSource(int minimumRows)
        {
            // see if the user has configured a data source
            ((IDataSourceProvider)this).GetResolvedSelectedDataSource();
            DataTable dataTable = designTimeDataTable;
            if (dataTable == null)
            {
                BarChart chart = (BarChart)Component;
                dataTable = new DataTable(chart.DataMember);
                dataTable.Columns.Add(chart.DataTextField, typeof(string));
                dataTable.Columns.Add(chart.DataValueField, typeof(float));
            }
            return DesignTimeData.GetDesignTimeDataSource(dataTable, minimumRows);

        }

        // Initialize control properties, include setting the content template, if any.
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, DataSource.Length != 0);
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        // notification that some component on our page has changed
        public override void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (e.Member != null)
            {
                string componentName = e.Member.Name;
                if (componentName.Equals("DataSource") || componentName.Equals("DataMember"))
                    OnDataSourceChanged();
            }

            base.OnComponentChanged(sender, e);
        }

        // invalidate our cached fake data whenever the datasource changes
        protected virtual void OnDataSourceChanged()
        {
            designTimeDataTable = null;
        }

        // this is called at design time to get the HTML markup for our control
        public override string GetDesignTimeHtml()
        {
            BarChart chart = (BarChart)Component;
            string designTimeHtml = null;

            // check if the data source or some required field is empty
            if ((chart.DataMember == null) || (chart.DataMember == ""))
            {
                return CreatePlaceHolderDesignTimeHtml("Cannot display design-time graph without a datamember set");
            }

            // make sure there's actually a value field
            if ((chart.DataValueField == null) || (chart.DataValueField == ""))
            {
                return CreatePlaceHolderDesignTimeHtml("Cannot display design-time graph without a value field set");
            }

            // make sure there's actually a text field
            if ((chart.DataTextField == null) || (chart.DataTextField == ""))
            {
                return CreatePlaceHolderDesignTimeHtml("Cannot display design-time graph without a text field set");
            }

            // Retrieve fake data for the chart
            // We can't bind an empty dataset so we need to
            // create some fake data.
            IEnumerable designTimeDataSource = GetDesignTimeDataSource(4);

            try
            {
                // bind this server control to the fake data source
                chart.DataSource = designTimeDataSource;
                chart.DataBind();

                // retrieve the HTML from the basic designer to display our control at design time
                // the base designer takes care of things like style settings on our outermost
                // HTML tag, which we don't need to worry about
                designTimeHtml = base.GetDesignTimeHtml();
            }
            finally
            {
                // set the server side control back into its reset state
                chart.DataSource = null;
            }
            return designTimeHtml;
        }
    }    
}
