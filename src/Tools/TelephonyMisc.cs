/*
 * Telephony types: address kinds, a redirect state, and a struct pairing an address with its kind.
 */
namespace MiviLor.Tools
{
  public enum AddressType { Unknown, International, National, NetworkSpecific, Subscriber, Alphanumeric, Abbreviated }

  public enum DAServiceRedirect { Unclear, Redirect, NotRedirect }

  public struct PhoneAddress
  {
    public AddressType AddressType;
    public string Address;
  }
}
