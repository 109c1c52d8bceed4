using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web.Classes
{
    /// <summary>
    /// Adds the custom property fields of an artifact type to a page of the newer layout: the controls of the newer
    /// layout, each field in the section its kind belongs to (users, dates, rich text, the others), and each bound to
    /// the page's AJAX form manager (as CustomPropertyInjector does on the older pages)
    /// </summary>
    public static class UnityCustomPropertyInjector
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Classes.UnityCustomPropertyInjector::";

        /// <summary>
        /// Creates a control for each custom property of an artifact type and binds it to the form manager
        /// </summary>
        /// <param name="projectId">Id of the current project</param>
        /// <param name="projectTemplateId">Id of the current project's template</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="divDefault">The section of the text, number, yes/no and list fields</param>
        /// <param name="formManager">The ajax form manager the fields are bound to</param>
        /// <param name="divUsers">The section of the user fields</param>
        /// <param name="divDates">The section of the date fields</param>
        /// <param name="divRichText">The section of the rich text fields</param>
        /// <param name="numCols">The number of fields in a row of a section</param>
        /// <param name="forcePlainText">Forces plain text to be used in controls rather than rich text</param>
        /// <param name="isReadOnly">Whether the drop-down lists show 'none' rather than 'please select'</param>
        /// <returns>The script controls that were created (the rich text editors)</returns>
        public static List<IScriptControl> CreateControls(int projectId, int projectTemplateId, Artifact.ArtifactTypeEnum artifactType, HtmlGenericControl divDefault, AjaxFormManager formManager,
            HtmlGenericControl divUsers, HtmlGenericControl divDates, HtmlGenericControl divRichText, int numCols = 3, bool forcePlainText = false, bool isReadOnly = false)
        {
            List<IScriptControl> scriptControls = new List<IScriptControl>();
            string prefix = divDefault.ID + "_";
            string noValueText = isReadOnly ? Resources.Dialogs.Global_NoneDropDown : Resources.Dialogs.Global_PleaseSelectDropDown;
            Dictionary<HtmlGenericControl, int> counts = new Dictionary<HtmlGenericControl, int>();

            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, artifactType, true, false, false);
            foreach (CustomProperty customProperty in customProperties)
            {
                WebControl member = null;
                HtmlGenericControl section = divDefault;
                bool fullRow = false;
                AjaxFormControl field = new AjaxFormControl();
                string id = prefix + customProperty.CustomPropertyFieldName;

                switch ((CustomProperty.CustomPropertyTypeEnum)customProperty.CustomPropertyTypeId)
                {
                    case CustomProperty.CustomPropertyTypeEnum.Text:
                        bool isRichText = !forcePlainText && OptionBoolean(customProperty, (int)CustomPropertyManager.CustomPropertyOptionEnum.RichText);
                        if (isRichText)
                        {
                            RichTextBoxJ richText = new RichTextBoxJ();
                            richText.ID = id;
                            richText.Page = divDefault.Page;
                            richText.Height = Unit.Pixel(70);
                            richText.Screenshot_ProjectId = projectId;
                            int? maxLength = OptionInteger(customProperty, (int)CustomPropertyManager.CustomPropertyOptionEnum.MaxLength);
                            if (maxLength.HasValue)
                            {
                                richText.MaxLength = maxLength.Value;
                            }
                            member = richText;
                            section = divRichText;
                            fullRow = true;
                            scriptControls.Add(richText);
                        }
                        else
                        {
                            UnityTextBoxEx textBox = new UnityTextBoxEx();
                            textBox.ID = id;
                            textBox.Page = divDefault.Page;
                            int? maxLength = OptionInteger(customProperty, (int)CustomPropertyManager.CustomPropertyOptionEnum.MaxLength);
                            if (maxLength.HasValue)
                            {
                                textBox.MaxLength = maxLength.Value;
                            }
                            member = textBox;
                        }
                        field.PropertyName = "textValue";
                        break;
                    case CustomProperty.CustomPropertyTypeEnum.Number:
                    case CustomProperty.CustomPropertyTypeEnum.Decimal:
                        bool isDecimal = customProperty.CustomPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.Decimal;
                        UnityTextBoxEx numberBox = new UnityTextBoxEx();
                        numberBox.ID = id;
                        numberBox.MetaData = "Format=" + (isDecimal ? "dec" : "int") + ";";
                        member = numberBox;
                        field.PropertyName = isDecimal ? "textValue" : "intValue";
                        break;
                    case CustomProperty.CustomPropertyTypeEnum.YesNo:
                        CheckBoxYnEx checkBox = new CheckBoxYnEx();
                        checkBox.ID = id;
                        member = checkBox;
                        field.PropertyName = "textValue";
                        break;
                    case CustomProperty.CustomPropertyTypeEnum.Date:
                        DateControl dateControl = new DateControl();
                        dateControl.ID = id;
                        member = dateControl;
                        section = divDates;
                        field.PropertyName = "textValue";
                        break;
                    case CustomProperty.CustomPropertyTypeEnum.User:
                        UnityDropDownUserList userList = new UnityDropDownUserList();
                        userList.ID = id;
                        userList.NoValueItem = true;
                        userList.NoValueItemText = noValueText;
                        userList.DataTextField = "FullName";
                        userList.DataValueField = "UserId";
                        userList.ActiveItemField = "IsActive";
                        userList.DataSource = new UserManager().RetrieveActiveByProjectId(projectId);
                        userList.DataBind();
                        member = userList;
                        section = divUsers;
                        field.PropertyName = "intValue";
                        break;
                    case CustomProperty.CustomPropertyTypeEnum.List:
                    case CustomProperty.CustomPropertyTypeEnum.MultiList:
                        if (customProperty.List == null || !customProperty.CustomPropertyListId.HasValue)
                        {
                            Logger.LogErrorEvent(CLASS_NAME + "CreateControls", "No custom list for custom property " + customProperty.CustomPropertyFieldName + ".");
                            break;
                        }
                        IOrderedEnumerable<CustomPropertyValue> values = customProperty.List.IsSortedOnValue ? customProperty.List.Values.OrderBy(cpv => cpv.Name) : customProperty.List.Values.OrderBy(cpv => cpv.CustomPropertyValueId);
                        ListControl list;
                        if (customProperty.CustomPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.MultiList)
                        {
                            UnityDropDownMultiList multiList = new UnityDropDownMultiList();
                            multiList.NoValueItem = true;
                            multiList.NoValueItemText = noValueText;
                            multiList.SelectionMode = ListSelectionMode.Multiple;
                            list = multiList;
                            field.PropertyName = "textValue";
                        }
                        else
                        {
                            UnityDropDownListEx singleList = new UnityDropDownListEx();
                            singleList.NoValueItem = true;
                            singleList.NoValueItemText = noValueText;
                            list = singleList;
                            field.PropertyName = "intValue";
                        }
                        list.ID = id;
                        list.DataTextField = "Name";
                        list.DataValueField = "CustomPropertyValueId";
                        list.DataSource = values;
                        list.DataBind();
                        member = list;
                        break;
                }

                //The field is bound to the data item's field of the same name
                field.ControlId = id;
                field.DataField = customProperty.CustomPropertyFieldName;
                field.Direction = AjaxFormControl.FormControlDirection.InOut;
                formManager.ControlReferences.Add(field);

                if (member == null || section == null)
                {
                    continue;
                }

                //A cell with the label and the control
                HtmlGenericControl cell = new HtmlGenericControl("DIV");
                cell.Attributes.Add("class", fullRow ? "form-group col-sm-12" : "form-group col-sm-" + Math.Max(1, 12 / Math.Max(1, numCols)));
                LabelEx label = new LabelEx();
                label.ID = id + "_Label";
                label.Text = customProperty.Name + ":";
                label.AssociatedControlID = id;
                HtmlGenericControl labelDiv = new HtmlGenericControl("DIV");
                labelDiv.Attributes.Add("class", "DataLabel");
                labelDiv.Controls.Add(label);
                HtmlGenericControl entryDiv = new HtmlGenericControl("DIV");
                entryDiv.Attributes.Add("class", "DataEntry");
                entryDiv.Controls.Add(member);
                cell.Controls.Add(labelDiv);
                cell.Controls.Add(entryDiv);
                section.Controls.Add(cell);

                //A row ends after every numCols fields of a section
                int count = (counts.ContainsKey(section) ? counts[section] : 0) + 1;
                counts[section] = count;
                if (!fullRow && numCols > 0 && count % numCols == 0)
                {
                    HtmlGenericControl line = new HtmlGenericControl("DIV");
                    line.Attributes.Add("class", "clearfix");
                    section.Controls.Add(line);
                }
            }
            return scriptControls;
        }

        /// <summary>
        /// The value of a yes/no option of a custom property (false if not set)
        /// </summary>
        private static bool OptionBoolean(CustomProperty customProperty, int customPropertyOptionId)
        {
            CustomPropertyOptionValue option = customProperty.Options.FirstOrDefault(cpo => cpo.CustomPropertyOptionId == customPropertyOptionId);
            return option != null && (option.Value.FromDatabaseSerialization_Boolean() ?? false);
        }

        /// <summary>
        /// The value of an integer option of a custom property (null if not set)
        /// </summary>
        private static int? OptionInteger(CustomProperty customProperty, int customPropertyOptionId)
        {
            CustomPropertyOptionValue option = customProperty.Options.FirstOrDefault(cpo => cpo.CustomPropertyOptionId == customPropertyOptionId);
            return (option == null) ? null : option.Value.FromDatabaseSerialization_Int32();
        }
    }
}
