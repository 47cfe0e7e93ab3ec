using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Общие сведения об этой сборке предоставляются следующим набором
// атрибутов. Измените эти атрибуты, чтобы изменить
// сведения об этой сборке.
[assembly:AssemblyTitle("XMLProcessing")]
[assembly:AssemblyDescription("")]
[assembly:AssemblyConfiguration("")]
[assembly:AssemblyCompany("RALTAZO")]
[assembly:AssemblyProduct("XmlProcessing")]
[assembly:AssemblyCopyright("Copyright © RALTAZO 2013")]
[assembly:AssemblyTrademark("")]
[assembly:AssemblyCulture("")]

// Параметр ComVisible со значением FALSE делает типы в сборке невидимыми
// для COM-компонентов.  Если требуется обратиться к типу в этой сборке через
// COM, задайте атрибуту ComVisible значение TRUE для этого типа.
[assembly:ComVisible(false)]

// Следующий GUID служит для идентификации библиотеки типов, если этот проект будет видимым для COM
[assembly:Guid("b5a90644-b924-4b54-9198-5b38b8ec1066")]

// Сведения о версии сборки состоят из следующих четырех значений:
//
//      Основной номер версии
//      Дополнительный номер версии 
//      Номер сборки
//      Редакция
//
[assembly:AssemblyVersion("1.14.0.0")]
[assembly:AssemblyFileVersion("1.14.0.0")]
