/*
 * Path helpers for the external program: they expand environment variables, resolve a name against
 * a base folder, and shorten a full path back to one relative to that folder.
 */
using System;
using System.IO;

namespace Sysavik.NetViewer.Plugins.Ext
{
  public static class ExternalPluginUtils
  {
    /// <summary>
    /// Environment expansion runs only when a '%' is present. Null and empty strings are returned
    /// unchanged.
    /// </summary>
    public static string ExpandEnvironmentVariables(string s)
    {
      if (!string.IsNullOrEmpty(s)) {
        if (s.IndexOf('%') >= 0) {
          return Environment.ExpandEnvironmentVariables(s);
        }
      }

      return s;
    }

    public static string GetFullFileName(string baseDir, string file)
    {
      baseDir = ExpandEnvironmentVariables(baseDir);
      file = ExpandEnvironmentVariables(file);

      if (!string.IsNullOrEmpty(baseDir)) {
        return Path.Combine(baseDir, file);
      }
      return file;
    }

    /// <summary>
    /// A separator is added so that the base folder matches only whole folder names. With base
    /// C:\App, C:\App\tools\x.exe gives tools\x.exe, but C:\Apps\x.exe is returned whole. The
    /// comparison ignores case.
    /// </summary>
    public static string GetRelationFileName(string baseDir, string file)
    {
      if (!string.IsNullOrEmpty(baseDir)) {
        if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())) {
          baseDir = baseDir + Path.DirectorySeparatorChar;
        }

        if (file.StartsWith(baseDir, StringComparison.CurrentCultureIgnoreCase)) {
          return file.Substring(baseDir.Length);
        }
      }

      return file;
    }

  }
}
