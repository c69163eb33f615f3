/*
 * Describes one editable setting: its name, editor type, value and key, plus optional description,
 * limits, read-only flag and extra string options. The constants give fixed key names such as
 * MaxLength and ParentKey for other code to use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Editors;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{

    [DataContract]
    public sealed class MarketingCampaignSetting
    {
        public const string MaxLengthName = "MaxLength";
        public const string MaxRowsName = "MaxRows";

        public const string RowsName = "Rows";

        public const string ParentKeyName = "ParentKey";
        public const string ParentsKeysName = "ParentsKey";
        public const string ParentIsTrueMeansEnabledName = "ParentTrueMeansEnabled";

        public const string SourceFieldsKeysName = "SourceFieldsKeys";

        public const string ButtonActionTypeName = "ButtonActionType";
        public const string SecondButtonActionTypeName = "SecondButtonActionType";
        public const string SecondButtonKeyName = "SecondButtonKey";
        public const string SecondButtonTitleName = "SecondButtonTitle";


        /// <summary>
        /// Marked obsolete; it leaves every member at its default, so Name, Value and Key are null.
        /// </summary>
        [Obsolete("Constructor with direct passing of all parameters should be used instead.")]
        public MarketingCampaignSetting()
        {
        }

        public MarketingCampaignSetting(string name, EditorType type)
        {
            TypeName = type;
            Name = name;
        }

        /// <summary>
        /// Sets only the type and value, so Name and Key stay null. For example, passing a type and
        /// 5 gives a nameless setting whose Value is 5.
        /// </summary>
        public MarketingCampaignSetting(EditorType type, object value)
        {
            TypeName = type;
            Value = value;
        }

        /// <summary>
        /// Calls the name-and-type constructor first, then sets the value and key.
        /// </summary>
        public MarketingCampaignSetting(string name, EditorType type, object value, string key)
            : this(name, type)
        {
            Value = value;
            Key = key;
        }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public EditorType TypeName { get; set; }

        /// <summary>
        /// Typed as object, so DataContractSerializer must know the runtime type of whatever value
        /// is stored here.
        /// </summary>
        [DataMember(IsRequired = true)]
        public object Value { get; set; }

        [DataMember(IsRequired = true)]
        public string Key { get; set; }

        [DataMember(IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// The limits are carried as strings whatever the editor type.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string MinValue { get; set; }

        [DataMember(IsRequired = false)]
        public string MaxValue { get; set; }

        [DataMember(IsRequired = false)]
        public bool Readonly { get; set; }

        /// <summary>
        /// Дополнительные опции к настроке
        /// </summary>
        [DataMember(IsRequired = false)]
        public Dictionary<string, string> AdditionalOptions { get; set; }
    }
}
