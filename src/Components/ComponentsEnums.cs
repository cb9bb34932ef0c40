/*
 * Enumerations of search protocol kinds and phone number update kinds.
 */
namespace MiviLor.Components
{
  public enum SearchTypeProtocol
  {
    Incoming = 1,
    SMSIncoming,
    Update,
    Search,
    Outgoing,
    SMSOutgoing
  }

  public enum UpdateType { Mobile, Home, Work }


}
