/*
 * Tab identifiers with default values, from Cancel = 0 to Finish = 5.
 */
namespace MiviLor
{
  public enum Tabs { Cancel, Readme, CountrySelect, Facebook, CallerID, Finish }
}
