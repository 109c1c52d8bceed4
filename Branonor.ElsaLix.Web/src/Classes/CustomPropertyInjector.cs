/*
 * Builds the editing form for an artifact's custom properties inside a given container DIV, one
 * labelled input per property definition of the project template, and registers each input with
 * the AJAX form manager so its value is bound to a data field by name. Each property's type
 * selects the control, and its stored options are turned into control settings or a metadata
 * string of "key=value;" pairs. Each input goes into a three-DIV grid cell, with clearfix DIVs
 * inserted to wrap the columns at different screen widths. After the properties, if the artifact
 * type supports data mapping, one mapping textbox per data-sync system of the project is added the
 * same way.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Resources;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;


namespace Branonor.ElsaLix.Web.Classes
{
    /// <summary>
    /// Stateless helper; all state lives in the container DIV and form manager passed in, which
    /// CreateControls appends to, so calling it twice on the same DIV adds a second set of controls
    /// with clashing IDs.
    /// </summary>
    public static class CustomPropertyInjector
    {
        /// <summary>
        /// Called on PreInit() for artifact detail pages. Loads custom properties into the ASP.NET controls
        /// and creates a generic AJAX control for each. Also adds a field for each enabled data-sync plugin mapping.
        /// </summary>
        /// <param name="projectId">Id of the current project</param>
        /// <param name="projectTemplateId">Id of the current project's template.</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="div">The div section to add the controls to.</param>
        /// <param name="formManager">The ajax form manager for the page being constructed</param>
        /// <param name="forcePlainText">Forces plain text to be used in controls rather than, eg., rich text</param>
        /// <param name="isReadOnly">Whether the drop-down lists show 'none' rather than 'please select'</param>
        /// <returns>The script controls that were created</returns>
        /// <remarks>
        /// This function checks each possible custom property for the existance of specific
        /// options. If an option exists it is added to the control's metadata.
        /// Normal custom properties are also created if an option is not supplied.
        /// </remarks>
        public static List<System.Web.UI.IScriptControl> CreateControls(int projectId, int projectTemplateId, Artifact.ArtifactTypeEnum artifactType, HtmlGenericControl div, AjaxFormManager formManager, int numCols = 3, bool forcePlainText = false, bool isReadOnly = false)
        {
            // Only rich-text editors are added to this list, so callers get back just those
            // controls for script registration; every other input is reached through the container
            // DIV and the form manager.
            List<System.Web.UI.IScriptControl> scriptControls = new List<System.Web.UI.IScriptControl>();

            //Get the prefix for the custom property controls
            string prefix = div.ID + "_";

            //Next load the custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions come back with their Options and, for list types, their List and
            // Values, which are read below without further database calls.
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, artifactType, true, false, false);

            //We need to keep track of how many properties have been inserted in this tab
            int count = 0;

            // Custom Properties
            foreach (CustomProperty customProperty in customProperties)
            {
                // fullRow makes a property take a whole grid row and skip the column-break logic;
                // only rich text sets it.
                bool fullRow = false;
                // count is the position of the property within the current run of partial-width
                // cells and drives the clearfix breaks; it is incremented before the switch so the
                // first property is 1.
                count++;
                // member stays null when the type matches no case, or when the user or list lookup
                // finds nothing; the grid cell is then still added but left empty, while the form
                // field is still registered with only its data field.
                WebControl member = null;
                AjaxFormControl field = new AjaxFormControl();
                // An option is only applied when exactly one option row with that id exists; with
                // none or with duplicates it is ignored, so Single() below cannot throw for more
                // than one match.
                switch ((CustomProperty.CustomPropertyTypeEnum)customProperty.CustomPropertyTypeId)
                {
                    case CustomProperty.CustomPropertyTypeEnum.Text:
                        //See if the rich text option is set
                        bool isRichText = false;
                        // forcePlainText wins over the RichText option, so such pages always get a
                        // plain TextBoxEx even when the property is configured as rich text.
                        if (forcePlainText)
                        {
                            isRichText = false;
                        }
                        else if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.RichText).Count() == 1)
                        {
                            //Is it rich text or plain text?
                            isRichText = (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.RichText).Single().Value.FromDatabaseSerialization_Boolean().Value);
                        }
                        // Rich text needs the whole row, so count is reset to 0 below and the
                        // following partial-width properties start a fresh sequence of column
                        // breaks.
                        if (isRichText)
                        {
                            RichTextBoxJ textField = new RichTextBoxJ();
                            textField.ID = prefix + customProperty.CustomPropertyFieldName;
                            textField.Page = div.Page;
                            textField.Height = Unit.Pixel(70);
                            // The project id is handed to the rich-text editor along with the
                            // page, as it is the only control here that gets it.
                            textField.Screenshot_ProjectId = projectId;
                            //if there is a max length, set it.
                            if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.MaxLength).Count() == 1)
                                textField.MaxLength = (int)customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.MaxLength).Single().Value.FromDatabaseSerialization_Int32();
                            // Rich text binds through "textValue" like the plain textbox, so the
                            // data field sees a string either way.
                            member = textField;
                            field.ControlId = textField.ID;
                            field.PropertyName = "textValue";
                            fullRow = true;
                            count = 0;
                            scriptControls.Add(textField);
                        }
                        else
                        {
                            TextBoxEx textbox = new TextBoxEx();
                            textbox.ID = prefix + customProperty.CustomPropertyFieldName;
                            textbox.Width = Unit.Percentage(100);
                            textbox.Page = div.Page;

                            //if there is a max length, set it.
                            if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.MaxLength).Count() == 1)
                            { textbox.MaxLength = (int)customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.MaxLength).Single().Value.FromDatabaseSerialization_Int32(); }

                            // MinLength is assigned with = rather than += because it is the first
                            // pair written to this textbox's metadata; AllowEmpty is then
                            // appended, giving for example "<MinLength id>=5;<AllowEmpty
                            // id>=True;".
                            if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.MinLength).Count() == 1)
                            { textbox.MetaData = (int)CustomPropertyManager.CustomPropertyOptionEnum.MinLength + "=" + customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.MinLength).Single().Value.FromDatabaseSerialization_Int32().Value.ToString() + ";"; }

                            //Add option 1 to the metadata if set
                            if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Count() == 1)
                            {
                                // The boolean is written with .NET's ToString, so the metadata
                                // value is "True" or "False".
                                textbox.MetaData += (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty + "=" + customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Single().Value.FromDatabaseSerialization_Boolean().Value.ToString() + ";";
                            }

                            member = textbox;
                            field.ControlId = textbox.ID;
                            field.PropertyName = "textValue";
                        }
                        break;
                    // Number and Decimal share one branch; the type id is checked again inside it
                    // wherever their handling differs.
                    case CustomProperty.CustomPropertyTypeEnum.Number:
                    case CustomProperty.CustomPropertyTypeEnum.Decimal:
                        TextBoxEx numberbox = new TextBoxEx();
                        numberbox.ID = prefix + customProperty.CustomPropertyFieldName;
                        numberbox.Width = Unit.Pixel(150);
                        // The metadata always begins with a Format pair, "Format=int;" for Number
                        // or "Format=dec;" for Decimal, before any option pairs are appended.
                        numberbox.MetaData = "Format=" + (customProperty.CustomPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.Decimal ? "dec" : "int") + ";";

                        //check for default values
                        if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.Default).Count() == 1)
                        {
                            // The default is deserialized with the reader matching the type and
                            // turned into text by Strings.ToSafeString; for a Decimal with default
                            // 1.5 the metadata becomes "Format=dec;<Default id>=1.5;".
                            CustomPropertyOptionValue defaultValue = customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.Default).Single();
                            string d = "";
                            if (customProperty.CustomPropertyTypeId == (int)(CustomProperty.CustomPropertyTypeEnum.Number))
                                d = Strings.ToSafeString(defaultValue.Value.FromDatabaseSerialization_Int32());
                            else if (customProperty.CustomPropertyTypeId == (int)(CustomProperty.CustomPropertyTypeEnum.Decimal))
                                d = Strings.ToSafeString(defaultValue.Value.FromDatabaseSerialization_Decimal());
                            numberbox.MetaData += (int)CustomPropertyManager.CustomPropertyOptionEnum.Default + "=" + d + ";";
                        }

                        // MinValue is handled exactly like the default, giving another "<MinValue
                        // id>=value;" pair after it.
                        if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.MinValue).Count() == 1)
                        {
                            CustomPropertyOptionValue minValue = customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.MinValue).Single();
                            string d = "";
                            if (customProperty.CustomPropertyTypeId == (int)(CustomProperty.CustomPropertyTypeEnum.Number))
                                d = Strings.ToSafeString(minValue.Value.FromDatabaseSerialization_Int32());
                            else if (customProperty.CustomPropertyTypeId == (int)(CustomProperty.CustomPropertyTypeEnum.Decimal))
                                d = Strings.ToSafeString(minValue.Value.FromDatabaseSerialization_Decimal());
                            numberbox.MetaData += (int)CustomPropertyManager.CustomPropertyOptionEnum.MinValue + "=" + d + ";";
                        }

                        // Precision, the number of decimal places, is only read for Decimal; a
                        // Number property ignores any Precision option.
                        if (customProperty.CustomPropertyTypeId ==  (int)(CustomProperty.CustomPropertyTypeEnum.Decimal))
                        {
                            //If the setting exists for decimal count
                            if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.Precision).Count() == 1)
                            {
                                numberbox.MetaData += (int)CustomPropertyManager.CustomPropertyOptionEnum.Precision + "=" + customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.Precision).Single().Value.FromDatabaseSerialization_Int32().Value.ToString() + ";";
                            }
                        }

                        //Add option 1 to the metadata if set
                        if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Count() == 1)
                        {
                            numberbox.MetaData += (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty + "=" + customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Single().Value.FromDatabaseSerialization_Boolean().Value.ToString() + ";";
                        }
                        // Decimals bind through "textValue" and integers through "intValue", so a
                        // Decimal value travels as text.
                        member = numberbox;
                        field.ControlId = numberbox.ID;
                        field.PropertyName = customProperty.CustomPropertyTypeId == (int)(CustomProperty.CustomPropertyTypeEnum.Decimal) ? "textValue" : "intValue";
                        break;
                    // Yes/No takes no options and binds through "textValue".
                    case CustomProperty.CustomPropertyTypeEnum.YesNo:
                        CheckBoxYnEx checkBoxYnEx = new CheckBoxYnEx();
                        checkBoxYnEx.ID = prefix + customProperty.CustomPropertyFieldName;
                        member = checkBoxYnEx;
                        field.ControlId = checkBoxYnEx.ID;
                        field.PropertyName = "textValue";
                        break;
                    // Date only reads AllowEmpty; the control's own existing metadata is kept in
                    // front of the appended pair.
                    case CustomProperty.CustomPropertyTypeEnum.Date:
                        DateControl dateControl = new DateControl();
                        dateControl.ID = prefix + customProperty.CustomPropertyFieldName;
                        dateControl.Width = Unit.Pixel(150);
                        
                        //Add option 1 to the metadata if set
                        if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Count() == 1)
                        {
                            dateControl.MetaData = dateControl.MetaData + (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty + "=" + customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Single().Value.FromDatabaseSerialization_Boolean().Value.ToString() + ";";
                        }

                        member = dateControl;
                        field.ControlId = dateControl.ID;
                        field.PropertyName = "textValue";
                        break;
                    // The user list always starts with a no-value entry, labelled "None" when
                    // read-only and "Please select" otherwise.
                    case CustomProperty.CustomPropertyTypeEnum.User:
                        DropDownUserList user = new DropDownUserList();
                        user.ID = prefix + customProperty.CustomPropertyFieldName;
                        user.Width = Unit.Pixel(250);
                        user.NoValueItem = true;
                        user.NoValueItemText = isReadOnly ? Resources.Dialogs.Global_NoneDropDown : Resources.Dialogs.Global_PleaseSelectDropDown;
                        // Active users of the project are loaded once per User property, so
                        // several User properties mean several lookups.
                        List<User> users = new UserManager().RetrieveActiveByProjectId(projectId);
                        if (users != null)
                        {
                            user.DataTextField = "FullName";
                            user.DataValueField = "UserId";
                            user.ActiveItemField = "IsActive";
                            user.DataSource = users;
                            user.ListWidth = Unit.Pixel(250);
                            user.DataBind();
                            // Unlike the textbox types, the pair here is written without a
                            // trailing semicolon, and it replaces rather than appends to the
                            // metadata.
                            if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Count() == 1)
                            { user.MetaData = (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty + "=" + customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Single().Value.FromDatabaseSerialization_Boolean().Value.ToString(); }
                            member = user;
                            field.ControlId = user.ID;
                            field.PropertyName = "intValue";
                        }
                        else
                        {
                            Logger.LogErrorEvent("CustomPropertyInjector.CreateControls()", "Null returned from UserManager.");
                        }
                        break;
                    // The list control is filled from the property's attached value list; without
                    // both List and CustomPropertyListId, values stays null and an error is logged
                    // instead.
                    case CustomProperty.CustomPropertyTypeEnum.List:
                        DropDownListEx list = new DropDownListEx();
                        list.ID = prefix + customProperty.CustomPropertyFieldName;
                        list.Width = Unit.Pixel(300);
                        list.NoValueItem = true;
                        list.NoValueItemText = isReadOnly ? Resources.Dialogs.Global_NoneDropDown : Resources.Dialogs.Global_PleaseSelectDropDown;

                        //Get the sorted list values.
                        IOrderedEnumerable<CustomPropertyValue> values = null;
                        // Values are sorted by Name when the list is flagged as sorted on value,
                        // otherwise by their id, which keeps them in the order they were created
                        // if ids rise with each insert.
                        if (customProperty.List != null)
                            if (customProperty.CustomPropertyListId != null)
                                if (customProperty.List.IsSortedOnValue)
                                    values = customProperty.List.Values.OrderBy(cpv => cpv.Name);
                                else
                                    values = customProperty.List.Values.OrderBy(cpv => cpv.CustomPropertyValueId);
                        // The bound item text is the value's Name and the item value its
                        // CustomPropertyValueId, so "intValue" carries the chosen value's id.
                        if (values != null)
                        {
                            list.DataTextField = "Name";
                            list.DataValueField = "CustomPropertyValueId";
                            list.DataSource = values;
                            list.ListWidth = Unit.Pixel(200);
                            list.DataBind();
                            if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Count() == 1)
                            { list.MetaData = (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty + "=" + customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Single().Value.FromDatabaseSerialization_Boolean().Value.ToString(); }
                            member = list;
                            field.ControlId = list.ID;
                            field.PropertyName = "intValue";
                        }
                        else
                        {
                            Logger.LogErrorEvent("CustomPropertyInjector.CreateControls()", "Null returned from CustomList.");
                        }
                        break;
                    // Multi-select lists use the same value list and sort order as single lists
                    // but bind through "textValue", so the selected ids travel as text; no error
                    // is logged when the list is missing.
                    case CustomProperty.CustomPropertyTypeEnum.MultiList:
                        DropDownMultiList multiList = new DropDownMultiList();
                        multiList.ID = prefix + customProperty.CustomPropertyFieldName;
                        multiList.Width = Unit.Pixel(300);
                        multiList.NoValueItem = true;
                        multiList.NoValueItemText = isReadOnly ? Resources.Dialogs.Global_NoneDropDown : Resources.Dialogs.Global_PleaseSelectDropDown;

                        //Get the sorted list values.
                        if (customProperty.List != null)
                            if (customProperty.CustomPropertyListId != null)
                            {
                                // The ordering is deferred and is only enumerated when DataBind
                                // runs.
                                var multiValues = customProperty.List.IsSortedOnValue ? customProperty.List.Values.OrderBy(cpv => cpv.Name) : customProperty.List.Values.OrderBy(cpv => cpv.CustomPropertyValueId);
                                multiList.DataTextField = "Name";
                                multiList.DataValueField = "CustomPropertyValueId";
                                multiList.DataSource = multiValues;
                                multiList.ListWidth = Unit.Pixel(200);
                                multiList.SelectionMode = ListSelectionMode.Multiple;
                                multiList.DataBind();
                                if (customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Count() == 1)
                                { multiList.MetaData = (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty + "=" + customProperty.Options.Where(cpo => cpo.CustomPropertyOptionId == (int)CustomPropertyManager.CustomPropertyOptionEnum.AllowEmpty).Single().Value.FromDatabaseSerialization_Boolean().Value.ToString(); }
                                member = multiList;
                                field.ControlId = multiList.ID;
                                field.PropertyName = "textValue";
                            }
                        break;
                }
                // The data field is the property's field name for every type, so the AJAX form
                // maps each control to the artifact column of the same name.
                field.DataField = customProperty.CustomPropertyFieldName;
                field.Direction = AjaxFormControl.FormControlDirection.InOut;
                formManager.ControlReferences.Add(field);
                
                // Each property gets an outer form-group cell holding a label DIV and an entry
                // DIV: full-row cells span 12 columns, other cells 6 on small and 4 on large
                // screens, so three fit per row on large and two on medium and small.
                HtmlGenericControl pDiv = new HtmlGenericControl("DIV");
                pDiv.Attributes.Add("class", fullRow ? "form-group col-sm-12" : "form-group col-sm-6 col-lg-4");
                div.Controls.Add(pDiv);

                HtmlGenericControl pDiv2 = new HtmlGenericControl("DIV");
                pDiv2.Attributes.Add("class", fullRow ? "DataLabel col-lg-1 col-md-2 full-width" : "DataLabel col-md-4");

                HtmlGenericControl pDiv3 = new HtmlGenericControl("DIV");
                pDiv3.Attributes.Add("class", fullRow ? "DataEntry col-lg-11 col-md-10 full-width" : "DataEntry col-md-8");

                // The label is only created when there is an input, and its AssociatedControlID
                // links it to that input; the ID is the input's ID plus "_Label".
                if (member != null)
                {
                    pDiv3.Controls.Add(member);

                    LabelEx pLabel = new LabelEx();
                    pLabel.ID = member.ID + "_Label";
                    pLabel.Text = customProperty.Name + ":";
                    pLabel.AssociatedControlID = member.ID;

                    pDiv2.Controls.Add(pLabel);
                }
                
                pDiv.Controls.Add(pDiv2);
                pDiv.Controls.Add(pDiv3);

                //Next we need to see if we need to break the row
                if (!fullRow)
                {
                    // A clearfix DIV after every second cell wraps the two-column layouts and
                    // after every third cell wraps the three-column layout; for count 1 to 6,
                    // breaks follow 2, 3, 4 and 6, and at 6 both conditions hold.
                    if (count % 2 == 0 || count % 3 == 0)
                    {
                        HtmlGenericControl pLine = new HtmlGenericControl("DIV");
                        // Each branch sets the same class attribute, so when several conditions
                        // hold the class written last takes effect.
                        if (count % 2 == 0 && count % 3 == 0) //Every 6th box
                        { pLine.Attributes.Add("class", "clearfix visible-lg-block clearfix visible-md-block clearfix visible-sm-block"); }
                        if (count % 2 == 0) //Half way
                        { pLine.Attributes.Add("class", "clearfix clearfix visible-md-block clearfix visible-sm-block"); }
                        if (count % 3 == 0) //Third way
                        { pLine.Attributes.Add("class", "clearfix visible-lg-block"); }
                        div.Controls.Add(pLine);
                    }
                }
            }

            //Determine if any of the artifact sync plugins are enabled for this project and artifact and thus we need to show a
            //corresponding field
            DataMappingManager dataMappingManager = new DataMappingManager();
            // The sync-system fields are only added when this artifact type appears among the
            // types that support data mapping.
            if (dataMappingManager.RetrieveArtifactTypes().Any(a => a.ArtifactTypeId == (int)artifactType))
            {
                int syncCount = 0;
                // One mapping cell, textbox and form field is added per data-sync system of the
                // project; an empty list adds nothing.
                List<DataSyncSystem> artifactSyncPlugins = dataMappingManager.RetrieveDataSyncSystemsForProject(projectId);
                foreach (DataSyncSystem artifactSyncPlugin in artifactSyncPlugins)
                {
                    //Create a new DIV for each plugin
                    HtmlGenericControl pDiv = new HtmlGenericControl("DIV");
                    pDiv.Attributes.Add("class", "form-group col-sm-6 col-lg-4");
                    div.Controls.Add(pDiv);

                    //Create the two child DIVs
                    HtmlGenericControl pDiv2 = new HtmlGenericControl("DIV");
                    pDiv2.Attributes.Add("class", "DataLabel col-md-4");
                    HtmlGenericControl pDiv3 = new HtmlGenericControl("DIV");
                    pDiv3.Attributes.Add("class", "DataEntry col-md-8");

                    //Create the textbox that allows us to enter the data mapping
                    TextBoxEx mappingTextbox = new TextBoxEx();
                    // The prefix already ends in "_", so for a DIV with ID "tab" and system 5 the
                    // ID is "tab__DataMapping_5"; the system id keeps the IDs unique per system.
                    mappingTextbox.ID = prefix + "_DataMapping_" + artifactSyncPlugin.DataSyncSystemId;
                    mappingTextbox.Width = Unit.Pixel(200);
                    mappingTextbox.MaxLength = 255;
                    mappingTextbox.Authorized_Permission = DataModel.Project.PermissionEnum.AllBasic;
                    mappingTextbox.Page = div.Page;
                    pDiv3.Controls.Add(mappingTextbox);

                    //Create the label that goes with it
                    LabelEx pLabel = new LabelEx();
                    // The label ID repeats the prefix before the textbox ID, which already carries
                    // it, giving "tab__tab__DataMapping_5_Label" in the same example.
                    pLabel.ID = prefix + "_" + mappingTextbox.ID + "_Label";
                    pLabel.Text = artifactSyncPlugin.DisplayName + " ID:";
                    pLabel.AssociatedControlID = mappingTextbox.ID;
                    pLabel.Required = false;
                    pLabel.Authorized_Permission = DataModel.Project.PermissionEnum.AllBasic;
                    pDiv2.Controls.Add(pLabel);

                    //Add the children
                    pDiv.Controls.Add(pDiv2);
                    pDiv.Controls.Add(pDiv3);

                    //Next we need to see if we need to break the row
                    syncCount++;
                    // The sync cells keep their own counter starting at 1, so their column breaks
                    // are independent of how many custom properties came before, using the same
                    // rules of every second and third cell.
                    if (syncCount % 2 == 0 || syncCount % 3 == 0)
                    {
                        HtmlGenericControl pLine = new HtmlGenericControl("DIV");
                        if (syncCount % 2 == 0) //Half way
                        { pLine.Attributes.Add("class", "clearfix clearfix visible-md-block clearfix visible-sm-block"); }
                        if (syncCount % 3 == 0) //Third way
                        { pLine.Attributes.Add("class", "clearfix visible-lg-block"); }
                        div.Controls.Add(pLine);
                    }

                    //Add an AJAX control for it
                    AjaxFormControl field = new AjaxFormControl();
                    field.Direction = AjaxFormControl.FormControlDirection.InOut;
                    field.ControlId = mappingTextbox.ID;
                    field.PropertyName = "textValue";
                    // The data field is "DataMapping_" plus the system id, so each mapping value
                    // is read from and written back to a field per system rather than a field of
                    // the artifact.
                    field.DataField = "DataMapping_" + artifactSyncPlugin.DataSyncSystemId;
                    formManager.ControlReferences.Add(field);
                }
            }
            // Only the rich-text editors are returned; every other control already lives in the
            // container DIV's control tree.
            return scriptControls;
        }		
	}
}
