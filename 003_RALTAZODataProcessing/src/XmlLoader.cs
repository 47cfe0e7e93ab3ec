/*
 * Reads objects from XML with XmlSerializer, from a stream, an XmlReader, a file path or an
 * embedded assembly resource, and writes them to a file or stream. Every loading overload funnels
 * into one of the two XmlReader overloads, which deserialize and then run the object's
 * post-loading hook. The report is passed by ref, so a null one is replaced by a new StringBuilder
 * the caller gets back; exceptions raised inside the try blocks go into it, and failure shows as
 * default(T) when loading or false when saving.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Reflection;

namespace RALTAZO.DataProcessing
{
  public static class XmlLoader
  {
    /// <summary>
    /// Opens an XmlReader over the stream and delegates to the XmlReader overload; XmlReader.Create
    /// sits outside the try, so a failure there, such as a null stream, reaches the caller instead
    /// of the report.
    /// </summary>
    public static T LoadObject<T, U>(Stream stream, U param, ref StringBuilder report)
      where T : IPostLoading<U>
      where U : class
    {
      XmlReader reader = XmlReader.Create(stream);

      if (report == null) //ця умова обов'язкова, щоб показати користувачу, що сталося і за допомогою чого це ліквідувати
        report = new StringBuilder();

      try
      {
        return XmlLoader.LoadObject<T, U>(reader, param, ref report);
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
        return default(T);
      }
      finally
      {
        // Runs even when deserialization fails; with default reader settings CloseInput is false,
        // so the stream itself stays open for its owner to dispose.
        reader.Close();
      }
    }

    /// <summary>
    /// Deserializes T, then calls PostLoading with param; the bool it returns is not looked at, so
    /// the object comes back even if it reported a problem, while an exception from either step is
    /// written to the report and default(T) returned.
    /// </summary>
    public static T LoadObject<T, U>(XmlReader reader, U param, ref StringBuilder report)
      where T : IPostLoading<U>
      where U : class
    {
      T obj = default(T);
      if (report == null)
        report = new StringBuilder();
      try
      {
        XmlSerializer ser = new XmlSerializer(typeof(T));
        obj = (T)ser.Deserialize(reader);
        if (obj != null)
        {
          obj.PostLoading(param, ref report);
        }
        else return default(T);
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
        obj = default(T);
      }
      return obj;
    }

    public static T LoadObject<T, U>(string fileName, U param, ref StringBuilder report)
      where T : IPostLoading<U>
      where U : class
    {
      T obj = default(T);
      if (report == null)
        report = new StringBuilder();
      try
      {
        string name = "";
        // A path that exists as given is used directly; otherwise fileName is taken as relative to
        // the folder of the assembly that defines T.
        if (File.Exists(fileName))
          name = fileName;
        else
        {
          Assembly assembly = Assembly.GetAssembly(typeof(T));
          string assemblyDirectory = Path.GetDirectoryName(assembly.CodeBase);
          string tmp = @"file:\";

          // Substring throws when the directory is shorter than the six-character prefix; that
          // exception lands in the catch below.
          if (assemblyDirectory.Substring(0, tmp.Length) == tmp)
            assemblyDirectory = assemblyDirectory.Substring(tmp.Length);

          // A result with no drive colon that does not start with a backslash gets a leading \\,
          // e.g. server\share becomes \\server\share.
          if (assemblyDirectory.IndexOf(":") < 0 && assemblyDirectory.Length > 0 && assemblyDirectory[0] != '\\')
            assemblyDirectory = @"\\" + assemblyDirectory;

          name = assemblyDirectory + @"\" + fileName;
        }
        // A missing file throws from File.OpenRead and is reported; on success the stream is
        // disposed as the result returns.
        using (Stream stream = File.OpenRead(name))
        {
          return XmlLoader.LoadObject<T, U>(stream, param, ref report);
        }
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
      }
      // obj is never assigned past its default, so any path reaching here returns default(T).
      return obj;
    }

    /// <summary>
    /// Matches fileName against the manifest resource names of T's assembly exactly and
    /// case-sensitively, so it must be the full manifest name, not a bare file name.
    /// </summary>
    public static T LoadFromAssemblyObject<T, U>(string fileName, U param, ref StringBuilder report)
      where T : IPostLoading<U>
      where U : class
    {
      if (report == null)
        report = new StringBuilder();
      try
      {
        Assembly assembly = Assembly.GetAssembly(typeof(T));
        string[] assemblyRecusrsNames = assembly.GetManifestResourceNames();

        for (int i = 0; i < assemblyRecusrsNames.GetLength(0); i++)
        {
          if (assemblyRecusrsNames[i] == fileName)
          {
            using (Stream stream = Assembly.GetAssembly(typeof(T)).GetManifestResourceStream(assemblyRecusrsNames[i]))
            {
              return XmlLoader.LoadObject<T, U>(stream, param, ref report);
            }
          }
        }
        // Reached only when no name matched; the message starts with a CRLF and ends without one.
        report.Append(string.Format("\r\nПомилка завантаження файлу: ресурс '{0}' не знайдено.", fileName));
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
      }
      return default(T);
    }

    public static T LoadObject<T>(Stream stream, ref StringBuilder report)
      where T : IXmlLoading
    {
      XmlReader reader = XmlReader.Create(stream);

      if (report == null) //ця умова обов'язкова, щоб показати користувачу, що сталося і за допомогою чого це ліквідувати
        report = new StringBuilder();

      try
      {
        return XmlLoader.LoadObject<T>(reader, ref report);
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
        return default(T);
      }
      finally
      {
        reader.Close();
      }
    }

    /// <summary>
    /// PostLoading runs only when T also implements IPostLoading; a false result discards the
    /// object and returns default(T), though messages it wrote stay in the report.
    /// </summary>
    public static T LoadObject<T>(XmlReader reader, ref StringBuilder report)
      where T : IXmlLoading
    {
      T obj = default(T);
      if (report == null)
        report = new StringBuilder();
      try
      {
        XmlSerializer ser = new XmlSerializer(typeof(T));
        obj = (T)ser.Deserialize(reader);
        if (obj != null)
        {
          if (obj is IPostLoading && !((IPostLoading)obj).PostLoading(ref report))
            return default(T);
        }
        else return default(T);
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
        obj = default(T);
      }
      return obj;
    }

    /// <summary>
    /// Resolves the path exactly as the parameterised file overload does, then reads through the
    /// stream overload.
    /// </summary>
    public static T LoadObject<T>(string fileName, ref StringBuilder report)
      where T : IXmlLoading
    {
      T obj = default(T);
      if (report == null)
        report = new StringBuilder();
      try
      {
        string name = "";
        if (File.Exists(fileName))
          name = fileName;
        else
        {
          Assembly assembly = Assembly.GetAssembly(typeof(T));
          string assemblyDirectory = Path.GetDirectoryName(assembly.CodeBase);
          string tmp = @"file:\";

          if (assemblyDirectory.Substring(0, tmp.Length) == tmp)
            assemblyDirectory = assemblyDirectory.Substring(tmp.Length);

          if (assemblyDirectory.IndexOf(":") < 0 && assemblyDirectory.Length > 0 && assemblyDirectory[0] != '\\')
            assemblyDirectory = @"\\" + assemblyDirectory;

          name = assemblyDirectory + @"\" + fileName;
        }
        using (Stream stream = File.OpenRead(name))
        {
          return XmlLoader.LoadObject<T>(stream, ref report);
        }
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
      }
      return obj;
    }

    public static T LoadFromAssemblyObject<T>(string fileName, ref StringBuilder report)
      where T : IXmlLoading
    {
      if (report == null)
        report = new StringBuilder();
      try
      {
        Assembly assembly = Assembly.GetAssembly(typeof(T));
        string[] assemblyRecusrsNames = assembly.GetManifestResourceNames();

        for (int i = 0; i < assemblyRecusrsNames.GetLength(0); i++)
        {
          if (assemblyRecusrsNames[i] == fileName)
          {
            using (Stream stream = Assembly.GetAssembly(typeof(T)).GetManifestResourceStream(assemblyRecusrsNames[i]))
            {
              return XmlLoader.LoadObject<T>(stream, ref report);
            }
          }
        }
        report.Append(string.Format("\r\nПомилка завантаження файлу: ресурс '{0}' не знайдено.", fileName));
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
      }
      return default(T);
    }

    /// <summary>
    /// Searches the given assembly instead of the one defining T.
    /// </summary>
    public static T LoadFromAssemblyObject<T>(Assembly assembly, string fileName, ref StringBuilder report)
      where T : IXmlLoading
    {
      if (report == null)
        report = new StringBuilder();
      try
      {
        string[] assemblyRecusrsNames = assembly.GetManifestResourceNames();

        for (int i = 0; i < assemblyRecusrsNames.GetLength(0); i++)
        {
          if (assemblyRecusrsNames[i] == fileName)
          {
            using (Stream stream = assembly.GetManifestResourceStream(assemblyRecusrsNames[i]))
            {
              return XmlLoader.LoadObject<T>(stream, ref report);
            }
          }
        }
        report.Append(string.Format("\r\nПомилка завантаження файлу: ресурс '{0}' не знайдено.", fileName));
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
      }
      return default(T);
    }

    #region SaveObject
    /// <summary>
    /// Passes null namespaces, so the serializer writes its default xsi and xsd declarations.
    /// </summary>
    public static bool SaveObject<T>(T obj, string fileName, ref StringBuilder report)
      where T : IXmlLoading
    {
      return SaveObject<T>(obj, fileName, null, ref report);
    }

    /// <summary>
    /// Writes indented XML, creating or overwriting fileName; returns true only once Serialize
    /// finishes, otherwise reports the exception and returns false.
    /// </summary>
    public static bool SaveObject<T>(T obj, string fileName, XmlSerializerNamespaces ns, ref StringBuilder report)
      where T : IXmlLoading
    {
      bool ret = false;
      if (report == null)
        report = new StringBuilder();

      XmlWriter writer = null;
      try
      {
        XmlWriterSettings ws = new XmlWriterSettings();
        ws.Indent = true;

        writer = XmlWriter.Create(fileName, ws);
        XmlSerializer ser = new XmlSerializer(typeof(T));

        if (ns != null)
          ser.Serialize(writer, obj, ns);
        else
          ser.Serialize(writer, obj);
        ret = true;
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
      }
      finally
      {
        // Closing in finally releases the file even after a failed Serialize, which can leave
        // partly written content behind.
        if (writer != null)
          writer.Close();
      }
      return ret;
    }

    public static bool SaveObject<T>(T obj, Stream output, ref StringBuilder report)
      where T : IXmlLoading
    {
      return SaveObject<T>(obj, output, null, ref report);
    }

    /// <summary>
    /// Writes to a caller-owned stream; default writer settings leave CloseOutput false, so closing
    /// the writer flushes into output but leaves it open.
    /// </summary>
    public static bool SaveObject<T>(T obj, Stream output, XmlSerializerNamespaces ns, ref StringBuilder report)
      where T : IXmlLoading
    {
      bool ret = false;
      if (report == null)
        report = new StringBuilder();

      XmlWriter writer = null;
      try
      {
        XmlWriterSettings ws = new XmlWriterSettings();
        ws.Indent = true;

        writer = XmlWriter.Create(output, ws);
        XmlSerializer ser = new XmlSerializer(typeof(T));

        if (ns != null)
          ser.Serialize(writer, obj, ns);
        else
          ser.Serialize(writer, obj);
        ret = true;
      }
      catch (Exception e)
      {
        ExceptionHandler.processException(report, e);
      }
      finally
      {
        if (writer != null)
          writer.Close();
      }
      return ret;
    }
    #endregion
  }
}
