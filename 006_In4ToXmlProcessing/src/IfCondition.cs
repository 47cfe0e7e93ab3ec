using System;
using System.Xml;
using System.Xml.Serialization;

namespace In4ToXmlProcessing
{
    public class IfCondition
    {
        private String _name;
        private IfConditionType _conditionType;
        private String _parameters;
        private In4ToXmlModelEntity thenResultEntity;
        private In4ToXmlModelEntity elseResultEntity;
        private bool _isOnlyIfCondition;
        private String _parametersDelimiter = ",";

        public IfCondition() { }

        [XmlElement("Name")]
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlElement("ConditionType")]
        public IfConditionType ConditionType
        {
            get { return _conditionType; }
            set { _conditionType = value; }
        }

        [XmlElement("Parameters")]
        public String Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        [XmlElement("ParametersDelimiter")]
        public String ParametersDelimiter
        {
            get { return _parametersDelimiter; }
            set { _parametersDelimiter = value; }
        }

        [XmlElement("ThenResultEntity")]
        public In4ToXmlModelEntity ThenResultEntity
        {
            get { return thenResultEntity; }
            set { thenResultEntity = value; }
        }

        [XmlElement("ElseResultEntity")]
        public In4ToXmlModelEntity ElseResultEntity
        {
            get { return elseResultEntity; }
            set { elseResultEntity = value; }
        }

        [XmlElement("IsOnlyIfCondition")]
        public Boolean IsOnlyIfCondition
        {
            get { return _isOnlyIfCondition; }
            set { _isOnlyIfCondition = value; }
        }

        /// <summary>
        /// Метод, который вернет True или False, в зависимости от того,
        /// удовлетворяет ли указанное значение текущему IfCondition 
        /// (входит или нет в список параметров текущего IfCondition'a).
        /// Если все удовлетворяет, то на этом обработка заканчивается.
        /// Если нет, то нужно взять следующий IfCondition в списке и проверить 
        /// его тоже. А сюда передавать либо значение из IN-4, либо то, что 
        /// уже было изменено IfCondition-ом из предыдущего цикла.
        /// </summary>
        /// <param name="in4DataValue"></param>
        /// <returns></returns>
        public In4ToXmlModelEntity GetIfConditionResult(ref Object in4DataValue)
        {
            String str = "";
            if (in4DataValue != null)
            {
                // Both matching and the rewritten in4DataValue use the trimmed text.
                str = in4DataValue.ToString().Trim();
            }
            
            // Null, empty or whitespace-only input returns null rather than either entity, so
            // callers must handle null.
            if( (str != null) && (str.Length>0) )
            {
                Boolean bConditionIsTrue = false;

                String parameters = "";
                if (_parameters != null)
                {
                    parameters = _parameters;
                }
                String parametersDelimiter = ",";
                if ((_parametersDelimiter != null) && (_parametersDelimiter.Length>0) )
                {
                    parametersDelimiter = _parametersDelimiter;
                }
                // Each character of the delimiter separates entries on its own, so the delimiter
                // ";," splits on both ';' and ','. A null or empty delimiter falls back to ",".
                String[] conditionParams = parameters.Split(parametersDelimiter.ToCharArray());
                if (conditionParams != null)
                {
                    if (conditionParams.Length > 0)
                    {
                        for (int i = 0; i < conditionParams.Length; i++)
                        {
                            // Empty entries, such as those from a trailing or doubled delimiter,
                            // are skipped.
                            if ((conditionParams[i] != null) && (conditionParams[i].Length > 0))
                            {
                                // A settlement match needs a strict prefix: the value must be
                                // longer than the parameter. For parameter "s." the value "s.
                                // Ivanovka" matches, but "s." alone does not.
                                if ((_conditionType == IfConditionType.SettlementCondition) && (str.Length > conditionParams[i].Length) && (str.Substring(0, conditionParams[i].Length) == conditionParams[i]))
                                {
                                    // ЭТО ВАРИАНТ ДЛЯ HouseLocationSettlement - ПРОВЕРКА НАЗВАНИЯ НАС. ПУНКТА!!!! -----------
                                    // если входит - то IfCondition is true, если нет, то IfCondition is false
                                    // т.е. в данном случае нам тут нужно только true или false - результат
                                    bConditionIsTrue = true;
                                    break;
                                }
                                else if (_conditionType == IfConditionType.StreetTypeCondition)
                                {
                                    // ЭТО ВАРИАНТ ДЛЯ A_STLO - А ТАМ НАДО ПОВОДИТЬ ПРЕОБРАЗОВАНИЯ!!!!
                                    // если входит - то IfCondition is true, если нет, то IfCondition is false
                                    // однако преобразования в случае, если мы определяем 'проезд' по окончанию слова, 
                                    // должны обрабатываться отличным от других образом
                                    String[] conditionValueAndResult = conditionParams[i].Split('-');
                                    if ((conditionValueAndResult != null) && (conditionValueAndResult.Length == 2))
                                    {
                                        // небольшая проверка на корректность условия - длина значения - должна быть > 0 !!!
                                        if (conditionValueAndResult[0].Length > 0)
                                        {
                                            // окончание для обрабатываемой строки
                                            int conditionValueLength = conditionValueAndResult[0].Length;
                                            // The value must be strictly longer than the key, so a
                                            // value equal to the key never matches. This also
                                            // keeps both Substring calls within bounds.
                                            if (str.Length > conditionValueLength)
                                            {
                                                // Matches when the key is a prefix or a suffix of
                                                // the value. Both checks are needed: for key "ul."
                                                // with result "street", both "ul. Lenina" and a
                                                // value ending in "ul." select the Then entity.
                                                if ( ( str.Substring(0, conditionValueLength) == conditionValueAndResult[0])
                                                    ||
                                                    ( str.Substring(str.Length - conditionValueLength) == conditionValueAndResult[0]) )
                                                {
                                                    if (ThenResultEntity != null)
                                                    {
                                                        // This writes into the shared ThenResultEntity, so
                                                        // every caller holding that entity sees the XmlValue
                                                        // of the last match. The first matching parameter
                                                        // wins because of the break below.
                                                        ThenResultEntity.XmlValue = conditionValueAndResult[1];
                                                        // 23.11.2009
                                                        // опять небольшое обнаружение ошибочки - если условие вида "...проезд" 
                                                        // - то надо также удалить это окончание из самого обрабатываемого значения
                                                        // чтобы в XML оно не попало!
                                                        if ((str.Substring(0, conditionValueLength) == conditionValueAndResult[0])
                                                            && (Char.IsLower(conditionValueAndResult[0][0])))
                                                        {
                                                            str = str.Substring(conditionValueLength);
                                                            str = str.Trim();
                                                            in4DataValue = str;
                                                        }
                                                    }

                                                    // если входит - то IfCondition is true, если нет, то IfCondition is false
                                                    // а вот преобразования в этом случае также нужно применить
                                                    bConditionIsTrue = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
 
                                }
                            }
                        }
                    }
                }

                // Unless a parameter matched, ElseResultEntity is returned, even when Parameters
                // is null or empty. For a ConditionType other than the two handled, no parameter
                // can match, so the Else entity is always returned.
                if (bConditionIsTrue)
                {
                    return this.ThenResultEntity;
                }
                else
                {
                    return this.ElseResultEntity;
                }

            }
            else
            {
                return null;
            }
        }
    }
}
