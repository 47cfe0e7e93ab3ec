namespace IN4Processing {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и тому подобного.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл 図ResXH и перезапустите ResGen
    // с параметром /str или перестройте свой VS-проект.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IN4Processing.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot; - признак.
        /// </summary>
        internal static string _attribute_0 {
            get {
                return ResourceManager.GetString("_attribute_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Attribute &quot; - {0}.
        /// </summary>
        internal static string Attribute_0 {
            get {
                return ResourceManager.GetString("Attribute_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;dependent field № &quot; - {0}.
        /// </summary>
        internal static string dependent_field_N_0 {
            get {
                return ResourceManager.GetString("dependent_field_N_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;dependent subfield № &quot; - {0}.
        /// </summary>
        internal static string dependent_subfield_N_0 {
            get {
                return ResourceManager.GetString("dependent_subfield_N_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error description of object {0} - child object {1} not found in common list of objects. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string Error_descripton_of_object_0_child_object_1_not_found_in_common_list_of_objects {
            get {
                return ResourceManager.GetString("Error_descripton_of_object_0_child_object_1_not_found_in_common_list_of_objects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;field № &quot; - {0}.
        /// </summary>
        internal static string field_N_0 {
            get {
                return ResourceManager.GetString("field_N_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на длина значения должна быть {0}.
        /// </summary>
        internal static string length_of_value_must_be_0 {
            get {
                return ResourceManager.GetString("length_of_value_must_be_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на длина значения должна быть не менее {0}.
        /// </summary>
        internal static string length_of_value_must_not_be_less_then_0 {
            get {
                return ResourceManager.GetString("length_of_value_must_not_be_less_then_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на длина значения должна быть не больше {0}.
        /// </summary>
        internal static string length_of_value_must_not_be_more_then_0 {
            get {
                return ResourceManager.GetString("length_of_value_must_not_be_more_then_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на длина значения {0} не соответствует ни одной из возможных длин.
        /// </summary>
        internal static string length_of_value_not_correspond_any_possible_lengths_0 {
            get {
                return ResourceManager.GetString("length_of_value_not_correspond_any_possible_lengths_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Object&quot; - {0}.
        /// </summary>
        internal static string Object_0 {
            get {
                return ResourceManager.GetString("Object_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Object&quot; - {0}&quot;, attribute&quot; - {1}.
        /// </summary>
        internal static string Object_0_attribute_1 {
            get {
                return ResourceManager.GetString("Object_0_attribute_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Object&quot; - {0}&quot;, attribute&quot; - {1}&quot;, field&quot; - {2}.
        /// </summary>
        internal static string Object_0_attribute_1_field_2 {
            get {
                return ResourceManager.GetString("Object_0_attribute_1_field_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Object description error - {0} parent object {1} not found in common list of objects. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string Object_descripton_error_0_parent_object_1_not_found_in_common_list_of_objects {
            get {
                return ResourceManager.GetString("Object_descripton_error_0_parent_object_1_not_found_in_common_list_of_objects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;of attribute &quot; - {0}.
        /// </summary>
        internal static string of_attribute_0 {
            get {
                return ResourceManager.GetString("of_attribute_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;of dependent field № &quot; - {0}.
        /// </summary>
        internal static string of_dependent_field_N_0 {
            get {
                return ResourceManager.GetString("of_dependent_field_N_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;of dependent subfield № &quot; - {0}.
        /// </summary>
        internal static string of_dependent_subfield_N_0 {
            get {
                return ResourceManager.GetString("of_dependent_subfield_N_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;of field № &quot; - {0}.
        /// </summary>
        internal static string of_field_N_0 {
            get {
                return ResourceManager.GetString("of_field_N_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;of Object&quot; - {0}&quot;, attribute {1}.
        /// </summary>
        internal static string of_Object_0_1 {
            get {
                return ResourceManager.GetString("of_Object_0_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;of subfield № &quot; - {0}.
        /// </summary>
        internal static string of_subfield_N_0 {
            get {
                return ResourceManager.GetString("of_subfield_N_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot; (кавычка).
        /// </summary>
        internal static string quote {
            get {
                return ResourceManager.GetString("quote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0}. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0 {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} &quot;additional attribute name&quot; not set. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_additional_attribute_name_not_set {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_additional_attribute_name_not_set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} &quot;additional object name&quot; not set. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_additional_object_name_not_set {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_additional_object_name_not_set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} &quot;attribute name&quot; not set. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_attribute_name_not_set {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_attribute_name_not_set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} &quot;child object name&quot; not set. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_child_object_name_not_set {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_child_object_name_not_set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} &quot;first attribute name&quot; not set. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_first_attribute_name_not_set {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_first_attribute_name_not_set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} in object {1} attribute {2} is not dependent. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_in_object_1_attribute_2_is_not_dependent {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_in_object_1_attribute_2_is_not_dependent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} object {1} - attribute {2} not found. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_in_object_1_attribute_2_not_found {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_in_object_1_attribute_2_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} in object {1} in attribute {2} field number {3} not found. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_in_object_1_in_attribute_2_field_numer_3_not_found {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_in_object_1_in_attribute_2_field_numer_3_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} in object {1} in attribute {2} in default dependent field field number {3} not found. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_in_object_1_in_attribute_2_in_default_dependent_field_field_numer_3_not_found {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_in_object_1_in_attribute_2_in_default_dependent_field_field_numer" +
                        "_3_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} in object {1} in attribute {2} in dependent field numer {3} field number {4} not found. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_in_object_1_in_attribute_2_in_dependent_field_numer_3_field_numer_4_not_found {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_in_object_1_in_attribute_2_in_dependent_field_numer_3_field_numer" +
                        "_4_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} object {1} not found in common list of objects. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_object_1_not_found_in_common_list_of_objects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} object {1} not found in list of child objects of object {2}. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_object_1_not_found_in_list_of_child_objects_of_object_2 {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_object_1_not_found_in_list_of_child_objects_of_object_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} &quot;object name&quot; not set. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_object_name_not_set {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_object_name_not_set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rule description error - {0} &quot;second attribute name&quot; not set. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string RuleDescriptionError_0_second_attribute_name_not_set {
            get {
                return ResourceManager.GetString("RuleDescriptionError_0_second_attribute_name_not_set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Source {0} Description Error -  dictionary {1} not found in common list of dictionaries. Возможно потребуется дополнить в файле DataProcessing.xml используемую модель данных поставщика данных..
        /// </summary>
        internal static string Source_0_Description_Error__dictionary_1_not_found_in_common_list_of_dictionaries {
            get {
                return ResourceManager.GetString("Source_0_Description_Error__dictionary_1_not_found_in_common_list_of_dictionaries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;subfield № &quot; - {0}.
        /// </summary>
        internal static string subfield_N_0 {
            get {
                return ResourceManager.GetString("subfield_N_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на значение {0} не соответствует ни одному из возможных шаблонов.
        /// </summary>
        internal static string value_is_not_correspond_any_possible_patterns_0 {
            get {
                return ResourceManager.GetString("value_is_not_correspond_any_possible_patterns_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на значение {0} не соответствует шаблону {1}.
        /// </summary>
        internal static string value_is_not_correspond_pattern_0 {
            get {
                return ResourceManager.GetString("value_is_not_correspond_pattern_0", resourceCulture);
            }
        }
    }
}
