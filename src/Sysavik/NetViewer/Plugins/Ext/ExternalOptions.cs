/*
 * Reads the settings for running an external program per scanned address from an options loader,
 * falling back to fixed defaults, and writes them back in Save. Save skips each value that equals
 * its constructor default, so loading what was saved gives the same values while the stored set
 * stays small.
 */
using System;

using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.Ext
{
  public class ExternalOptions : ScannerOptions
  {
    public string File { get; set; }
    public string Arguments { get; set; }
    public bool InactiveByExitCode { get; set; }
    public Int32 InactiveMinExitCode { get; set; }
    public Int32 InactiveMaxExitCode { get; set; }
    public bool ExtractValue { get; set; }
    public string ValuePrefix { get; set; }
    public string Encoding { get; set; }
    public bool WarningByValue { get; set; }
    public Int64 WarningMinValue { get; set; }
    public Int64 WarningMaxValue { get; set; }

    public ExternalOptions(IOptionsLoader loader)
      : base(loader)
    {
      File = loader.GetStringDef("File", "");
      // The default argument string holds only the %HOST% macro, so the scanner passes the
      // resolved host name as the program's single argument.
      Arguments = loader.GetStringDef("Arguments", "%HOST%");
      InactiveByExitCode = loader.GetBoolDef("InactiveByExitCode", false);
      // The exit code bounds are consulted by the scanner only while InactiveByExitCode is set;
      // both default to 0.
      InactiveMinExitCode = loader.GetIntDef("InactiveMinExitCode", 0);
      InactiveMaxExitCode = loader.GetIntDef("InactiveMaxExitCode", 0);
      ExtractValue = loader.GetBoolDef("ExtractValue", false);
      ValuePrefix = loader.GetStringDef("ValuePrefix", "");
      // The encoding name is resolved at scan time and is used only when ExtractValue redirects
      // the program's console output.
      Encoding = loader.GetStringDef("Encoding", "UTF-8");
      WarningByValue = loader.GetBoolDef("WarningByValue", false);
      WarningMinValue = loader.GetLongDef("WarningMinValue", 0);
      WarningMaxValue = loader.GetLongDef("WarningMaxValue", 0);
    }

    /// <summary>
    /// Each key is written only if it differs from the default its loader call uses, so a missing
    /// key reloads as that same default. Arguments is the exception and is always passed to the
    /// writer, so a string other than %HOST%, even an empty one, is kept.
    /// </summary>
    public override void Save(IOptionsWriter writer)
    {
      base.Save(writer);

      if (!String.IsNullOrEmpty(File)) {
        writer.SetString("File", File);
      }
      writer.SetString("Arguments", Arguments);
      if (InactiveByExitCode) {
        writer.SetBool("InactiveByExitCode", InactiveByExitCode);
      }
      if (InactiveMinExitCode != 0) {
        writer.SetInt("InactiveMinExitCode", InactiveMinExitCode);
      }
      if (InactiveMaxExitCode != 0) {
        writer.SetInt("InactiveMaxExitCode", InactiveMaxExitCode);
      }
      if (ExtractValue) {
        writer.SetBool("ExtractValue", ExtractValue);
      }
      if (!String.IsNullOrEmpty(ValuePrefix)) {
        writer.SetString("ValuePrefix", ValuePrefix);
      }
      if (Encoding != "UTF-8") {
        writer.SetString("Encoding", Encoding);
      }
      if (WarningByValue) {
        writer.SetBool("WarningByValue", WarningByValue);
      }
      if (WarningMinValue != 0) {
        writer.SetLong("WarningMinValue", WarningMinValue);
      }
      if (WarningMaxValue != 0) {
        writer.SetLong("WarningMaxValue", WarningMaxValue);
      }
    }

  }
}
