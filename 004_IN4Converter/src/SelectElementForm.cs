/*
 * Shows a dialog that lists the XML elements or attributes in _listObject that have a schema
 * object with the same name, shows each as a label built by MainForm, and shows the annotation of
 * the current choice. Load fills the combo box and selects the first item, and each change of
 * selection calls SetAnnotation again. After the dialog closes, the caller calls GetSelectObject,
 * which rebuilds the labels and returns the object whose label equals the combo text. The last
 * window bounds are kept in static fields, so every new instance opens where the previous one
 * closed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Schema;

namespace IN4Converter
{
    /// <summary>
    /// Класс <see cref="SelectElementForm"/> представляет собой форму выбора значений из списка.
    /// </summary>
    public partial class SelectElementForm : Form
    {
        /// <summary>
        /// Its path is shown above the list; in parent-choice mode, elements with its name are left
        /// out of the list.
        /// </summary>
        private XElement _baseElement;

        /// <summary>
        /// The order of this list sets the order of the combo box and decides which object wins
        /// when two labels are equal.
        /// </summary>
        private List<XObject> _listObject;
        private List<XmlSchemaObject> _listSchemaObject;

        private bool _isForParentChoice;

        /// <summary>
        /// Shared by all instances; -1 means no dialog has closed yet, so there are no bounds to
        /// restore.
        /// </summary>
        private static int _top = -1;
        private static int _left = -1;
        private static int _width = -1;
        private static int _height = -1;

        /// <summary>
        /// Создает экземпляр класса <see cref="SelectElementForm"/>.
        /// </summary>
        /// <param name="baseElement">Родительский элемент для выбора.</param>
        /// <param name="listObject">Список объектов для выбора.</param>
        /// <param name="listSchemaObject">Список объектов схемы для выбора.</param>
        /// <param name="isForParentChoice">Информация об использовании возможности выбрать род. элемент.</param>
        public SelectElementForm(XElement baseElement, List<XObject> listObject, List<XmlSchemaObject> listSchemaObject, bool isForParentChoice)
        {
            InitializeComponent();
            _baseElement = baseElement;
            _listObject = listObject;
            _listSchemaObject = listSchemaObject;
            _isForParentChoice = isForParentChoice;
        }

        /// <summary>
        /// Метод, для получения выбранного объекта.
        /// </summary>
        /// <returns></returns>
        public XObject GetSelectObject()
        {
            // Combo indices do not map to _listObject indices, since unmatched objects are
            // skipped, so the object is found again by its label. If two objects give the same
            // label, the first one in _listObject is returned.
            foreach (var selectObject in _listObject)
            {
                string resultLabel = "";

                foreach (var schemaObject in _listSchemaObject)
                {
                    // Elements match by name and, in parent-choice mode, only with a non-null
                    // _baseElement and a name different from it. Attributes match by name alone.
                    if ((schemaObject is XmlSchemaElement 
                        && selectObject is XElement 
                        && ((XmlSchemaElement)schemaObject).QualifiedName.Name == ((XElement)selectObject).Name 
                        && (!_isForParentChoice || (_isForParentChoice && _baseElement != null && _baseElement.Name != ((XElement)selectObject).Name)))
                        || (schemaObject is XmlSchemaAttribute 
                        && selectObject is XAttribute 
                        && (((XmlSchemaAttribute)schemaObject).QualifiedName.Name == ((XAttribute)selectObject).Name)))
                    {
                        resultLabel = MainForm.GetLabelForTreeNodeFromXObject(selectObject, schemaObject);

                        if (cbSelectElement.Text == resultLabel)
                        {
                            return selectObject;
                        }
                    }
                }
            }

            // Reached when the combo is empty or no label equals its text.
            return null;
        }

        private void SelectElementForm_Load(object sender, System.EventArgs e)
        {
            lblElementPath.Text = XmlProcessing.XmlProcessing.GetXElementPath(_baseElement);

            foreach (var selectObject in _listObject)
            {
                string resultLabel = "";

                foreach (var schemaObject in _listSchemaObject)
                {
                    if ((schemaObject is XmlSchemaElement
                        && selectObject is XElement
                        && ((XmlSchemaElement)schemaObject).QualifiedName.Name == ((XElement)selectObject).Name
                        && (!_isForParentChoice || (_isForParentChoice && _baseElement != null && _baseElement.Name != ((XElement)selectObject).Name)))
                        || (schemaObject is XmlSchemaAttribute
                        && selectObject is XAttribute
                        && (((XmlSchemaAttribute)schemaObject).QualifiedName.Name == ((XAttribute)selectObject).Name)))
                    {
                        resultLabel = MainForm.GetLabelForTreeNodeFromXObject(selectObject, schemaObject);
                        // The first matching schema object gives the label, and later matches are
                        // ignored.
                        break;
                    }
                }

                // Objects with no matching schema object are not added.
                if (resultLabel.Length > 0)
                {
                    cbSelectElement.Items.Add(resultLabel);
                }
            }

            if (cbSelectElement.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which already calls
                // SetAnnotation.
                cbSelectElement.SelectedIndex = 0;
            }

            SetAnnotation();

            // Runs only after an earlier instance has stored its bounds on closing.
            if (_width != -1 && _height != -1)
            {
                Top = _top;
                Left = _left;
                Width = _width;
                Height = _height;
            }
        }

        private void SelectElementForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stored on every close, whether by OK, Cancel or the window frame.
            _top = Top;
            _left = Left;
            _width = Width;
            _height = Height;
        }

        private void SetAnnotation()
        {
            foreach (var selectObject in _listObject)
            {
                string resultLabel = "";

                foreach (var schemaObject in _listSchemaObject)
                {
                    // The same name match as in Load, but without the parent-choice filter.
                    if ((schemaObject is XmlSchemaElement
                        && selectObject is XElement
                        && ((XmlSchemaElement)schemaObject).QualifiedName.Name == ((XElement)selectObject).Name)
                        || (schemaObject is XmlSchemaAttribute
                        && selectObject is XAttribute
                        && (((XmlSchemaAttribute)schemaObject).QualifiedName.Name == ((XAttribute)selectObject).Name)))
                    {
                        resultLabel = MainForm.GetLabelForTreeNodeFromXObject(selectObject, schemaObject);

                        if (cbSelectElement.Text == resultLabel)
                        {
                            XAttribute xAttribute = selectObject as XAttribute;
                            XElement xElement = selectObject as XElement;

                            // The object type picks the annotation helper, and the first label
                            // that matches ends the search; if none matches, the label text stays
                            // as it was.
                            if (xAttribute != null)
                            {
                                lblElementAnnotation.Text = XmlProcessing.XmlProcessing.GetXAttributeAnnotation(xAttribute, schemaObject as XmlSchemaAttribute);
                                return;
                            }
                            else if (xElement != null)
                            {
                                lblElementAnnotation.Text = XmlProcessing.XmlProcessing.GetXElementAnnotation(xElement, schemaObject as XmlSchemaElement);
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void cbSelectElement_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetAnnotation();
        }
    }
}
