using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace RALTAZO.DataProcessing.Dictionaries
{
    /// <summary>
    /// Источник данных справочника
    /// </summary>
    public interface IDictionarySource
    {
        /// <summary>
        /// Путь соответствующего справочника
        /// </summary>
        string PathSource { get; }
        /// <summary>
        /// Тип источника данных(txt,xml)
        /// </summary>
        string TypeSource { get; }
        /// <summary>
        /// Описание
        /// </summary>
        string Description { get; }
    }

    /// <summary>
    /// Класс, описывает страцтуру источника данных справочника
    /// </summary>
    public class DictionarySource : IDictionarySource
    {
        public DictionarySource(string pathSource, string typeSource, string description)
        {
            this.PathSource = pathSource;
            this.TypeSource = typeSource;
            this.Description = description;
        }

        /// <summary>
        /// Values are set only through the constructor.
        /// </summary>
        public string PathSource { get; private set; }
        public string TypeSource { get; private set; }
        public string Description { get; private set;}
    }

    /// <summary>
    /// Элемент словаря. Пара Код - Значение
    /// </summary>
    public class DictionaryItem
    {
        /// <summary>
        /// Immutable code/value pair.
        /// </summary>
        public DictionaryItem(string code, string value)
        {
            this.Code = code;
            this.Value = value;
        }

        public string Code { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// Список записей 
    /// </summary>
    public class DictionaryRecord
    {
        /// <summary>
        /// The list is stored as given, not copied.
        /// </summary>
        public DictionaryRecord(List<DictionaryItem> fields)
        {
            this.Fields = fields;
        }
        public List<DictionaryItem> Fields { get; private set; }
    }

    /// <summary>
    /// Загрузчик денных справочников
    /// </summary>
    public interface IDictionaryLoader
    {
        /// <summary>
        /// Загружает справочник в соответсвии с его источником данных
        /// </summary>
        /// <param name="dictionarySource">Источник даных</param>
        /// <returns></returns>
        CommonDictionary Load(IDictionarySource dictionarySource);

        /// <summary>
        /// Загружает справочник по имени в соответсвии с его источником данных.
        /// Имя должно быть определено в списке своего собственного анализатора (каждый класс, реализующий
        /// интерфейс должен иметь собственный список анализаторов). То есть, для того чтобы применить
        /// данный метод к объекту класса должен быть установлен список источников данных - 
        /// ListDictionaries. Источники данных определяем при помощи статического конструктора. В нем
        /// же и производится инициализация ListDictionaries.
        /// 
        /// </summary>
        /// <param name="name">Имя справочника</param>
        /// <param name="buildException"></param>
        /// <returns></returns>
        CommonDictionary Load(string name, ref StringBuilder buildException);
    }
}
