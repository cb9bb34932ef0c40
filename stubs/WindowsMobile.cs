// Stand-in for the Windows Mobile phone: Microsoft.WindowsMobile.Status (SystemState),
// .PocketOutlook (OutlookSession, contacts, SmsMessage), .PocketOutlook.MessageInterception and
// .Telephony (Phone.Talk). Device is the phone itself: tests call it, and it reads typed commands
// from standard input once SystemState is first used.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.PocketOutlook.MessageInterception;
using Microsoft.WindowsMobile.Status;

namespace Microsoft.WindowsMobile
{
    public static class Device
    {
        #region State

        static readonly object sync = new object();
        static readonly Dictionary<SystemProperty, object> state = new Dictionary<SystemProperty, object>();

        delegate void EndKeyHandler();
        [DllImport("coredll.dll")]
        static extern void StubSetEndKeyHandler(EndKeyHandler handler);
        static readonly EndKeyHandler endKey = Hangup;

        static Device()
        {
            state[SystemProperty.PhoneOperatorName] = "Stand-in Operator";
            state[SystemProperty.WiFiStateConnected] = true;
            state[SystemProperty.PhoneIncomingCall] = state[SystemProperty.PhoneCallCalling] = state[SystemProperty.PhoneCallTalking] = false;
            try
            {
                StubSetEndKeyHandler(endKey);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("device: End key not wired: " + e.Message);
            }
        }

        internal static object Get(SystemProperty p)
        {
            lock (sync)
            {
                object v;
                return state.TryGetValue(p, out v) ? v : null;
            }
        }

        internal static bool Is(SystemProperty p)
        {
            return Get(p) as bool? == true;
        }

        /// <summary>Sets property/value pairs, then raises Changed for each one that changed.</summary>
        static void Set(params object[] pairs)
        {
            List<int> changed = new List<int>();
            lock (sync)
            {
                for (int i = 0; i < pairs.Length; i += 2)
                {
                    SystemProperty p = (SystemProperty)pairs[i];
                    if (!Equals(Get(p), pairs[i + 1]))
                    {
                        state[p] = pairs[i + 1];
                        changed.Add(i);
                    }
                }
            }
            foreach (int i in changed)
                SystemState.Raise((SystemProperty)pairs[i], pairs[i + 1]);
        }

        #endregion

        #region Calls and radio

        public static void Ring(string number, string name = null)
        {
            Set(SystemProperty.PhoneIncomingCallerNumber, number, SystemProperty.PhoneCallerNumber, number,
                SystemProperty.PhoneCallerName, name ?? AddressBook.NameOf(number),
                SystemProperty.PhoneIncomingCall, true);
        }

        /// <summary>Picks up a ringing call, or the far end picks up a dialled one.</summary>
        public static void Answer()
        {
            if (Is(SystemProperty.PhoneIncomingCall) || Is(SystemProperty.PhoneCallCalling))
                Set(SystemProperty.PhoneIncomingCall, false, SystemProperty.PhoneCallCalling, false,
                    SystemProperty.PhoneCallTalking, true);
        }

        public static void Hangup()
        {
            Set(SystemProperty.PhoneIncomingCall, false, SystemProperty.PhoneCallCalling, false,
                SystemProperty.PhoneCallTalking, false);
        }

        public static void Dial(string number)
        {
            Set(SystemProperty.PhoneCallerNumber, number, SystemProperty.PhoneCallerName, AddressBook.NameOf(number),
                SystemProperty.PhoneIncomingCall, false, SystemProperty.PhoneCallCalling, true);
        }

        public static void Sms(string number, string text)
        {
            MessageInterceptor.Deliver(new SmsMessage { Body = text ?? "", From = new Recipient(number) });
        }

        public static void Roaming(bool on) { Set(SystemProperty.PhoneRoaming, on); }
        public static void Wifi(bool on) { Set(SystemProperty.WiFiStateConnected, on); }
        public static void FastData(bool on) { Set(SystemProperty.CellularSystemAvailableUmts, on); }

        public static string OperatorName
        {
            get { return (string)Get(SystemProperty.PhoneOperatorName); }
            set { Set(SystemProperty.PhoneOperatorName, value); }
        }

        #endregion

        #region Address book

        public static Contact AddContact(string first, string last, string mobile)
        {
            Contact c = new Contact { FirstName = first, LastName = last, MobileTelephoneNumber = mobile };
            new OutlookSession().Contacts.Items.Add(c);
            return c;
        }

        /// <summary>Sets a Contact property by name (case ignored), as an edit on the phone does.</summary>
        public static void EditContact(int index, string field, string value)
        {
            Contact c = new OutlookSession().Contacts.Items[index];
            typeof(Contact).GetProperty(field, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.IgnoreCase).SetValue(c, value);
            c.Update();
        }

        public static void ResetContacts()
        {
            AddressBook.Reset();
        }

        #endregion

        #region Commands

        internal static void StartConsole()
        {
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    Command(line);
            }) { IsBackground = true, Name = "device-stdin" }.Start();
        }

        /// <summary>Runs one typed command; false (and a line on stderr) when it is not understood.</summary>
        public static bool Command(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, 2);
            string cmd = w[0].ToLowerInvariant(), rest = w.Length > 1 ? w[1].Trim() : "";
            string[] a = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (cmd)
                {
                    case "": return true;
                    case "ring":
                        if (a.Length == 0) break;
                        Ring(a[0], a.Length > 1 ? rest.Substring(a[0].Length).Trim() : null);
                        return true;
                    case "answer": Answer(); return true;
                    case "hangup": Hangup(); return true;
                    case "dial":
                        if (a.Length != 1) break;
                        Dial(a[0]);
                        return true;
                    case "sms":
                        if (a.Length == 0) break;
                        Sms(a[0], rest.Substring(a[0].Length).Trim());
                        return true;
                    case "add":
                        if (a.Length != 3) break;
                        AddContact(a[0], a[1], a[2]);
                        return true;
                    case "edit":
                        string[] e = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                        if (e.Length < 2) break;
                        EditContact(int.Parse(e[0]), e[1], e.Length > 2 ? e[2] : "");
                        return true;
                    case "roaming":
                    case "wifi":
                    case "data":
                        if (rest != "on" && rest != "off") break;
                        bool on = rest == "on";
                        if (cmd == "roaming") Roaming(on); else if (cmd == "wifi") Wifi(on); else FastData(on);
                        return true;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("device: " + line + ": " + ex.Message);
                return false;
            }
            Console.Error.WriteLine("device: unknown command: " + line
                + " (ring NUMBER [NAME], answer, hangup, dial NUMBER, sms NUMBER TEXT, add FIRST LAST MOBILE,"
                + " edit INDEX FIELD VALUE, roaming|wifi|data on|off)");
            return false;
        }

        #endregion
    }
}

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
        PhoneIncomingCall,
        PhoneCallCalling,
        PhoneCallTalking,
        PhoneCallerNumber,
        PhoneIncomingCallerNumber,
        PhoneMessage,
        PhoneRoaming,
        PhoneOperatorName,
        CellularSystemAvailableUmts,
        CellularSystemAvailableEdge,
        CellularSystemAvailableHsdpa,
        CellularSystemAvailableEvdv,
        WiFiStateConnected,
        PhoneCallerName = 41,
    }

    public class ChangeEventArgs : EventArgs
    {
        public ChangeEventArgs(object newValue) { NewValue = newValue; }
        public object NewValue { get; private set; }
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    /// <summary>Phone state; an instance raises Changed on the thread that created it (when it has a context).</summary>
    public class SystemState
    {
        static readonly List<SystemState> watchers = new List<SystemState>();
        readonly SystemProperty property;
        readonly SynchronizationContext context;

        public event ChangeEventHandler Changed;

        static SystemState()
        {
            Device.StartConsole();
        }

        public SystemState(SystemProperty property)
        {
            this.property = property;
            context = SynchronizationContext.Current;
            lock (watchers)
                watchers.Add(this);
        }

        internal static void Raise(SystemProperty p, object value)
        {
            SystemState[] list;
            lock (watchers)
                list = watchers.ToArray();
            ChangeEventArgs args = new ChangeEventArgs(value);
            foreach (SystemState s in list)
            {
                if (s.property != p)
                    continue;
                SendOrPostCallback raise = _ =>
                {
                    ChangeEventHandler h = s.Changed;
                    if (h != null)
                        h(s, args);
                };
                if (s.context != null)
                    s.context.Post(raise, null);
                else
                    raise(null);
            }
        }

        public static object GetValue(SystemProperty p) { return Device.Get(p); }

        public static bool PhoneIncomingCall { get { return Device.Is(SystemProperty.PhoneIncomingCall); } }
        public static bool PhoneCallCalling { get { return Device.Is(SystemProperty.PhoneCallCalling); } }
        public static bool PhoneCallTalking { get { return Device.Is(SystemProperty.PhoneCallTalking); } }
        public static bool PhoneRoaming { get { return Device.Is(SystemProperty.PhoneRoaming); } }
        public static bool CellularSystemAvailableUmts { get { return Device.Is(SystemProperty.CellularSystemAvailableUmts); } }
        public static bool CellularSystemAvailableEdge { get { return Device.Is(SystemProperty.CellularSystemAvailableEdge); } }
        public static bool CellularSystemAvailableHsdpa { get { return Device.Is(SystemProperty.CellularSystemAvailableHsdpa); } }
        public static bool CellularSystemAvailableEvdv { get { return Device.Is(SystemProperty.CellularSystemAvailableEvdv); } }
        public static bool WiFiStateConnected { get { return Device.Is(SystemProperty.WiFiStateConnected); } }
        public static string PhoneOperatorName { get { return Device.OperatorName; } }
    }
}

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class OutlookSession
    {
        readonly ContactFolder contacts = new ContactFolder();
        public ContactFolder Contacts { get { return contacts; } }
    }

    public class ContactFolder
    {
        readonly ContactCollection items = new ContactCollection();
        public ContactCollection Items { get { return items; } }
    }

    /// <summary>A view of the one address book; ListChanged is raised on every collection that listens.</summary>
    public class ContactCollection
    {
        public int Count { get { return AddressBook.Count; } }
        public Contact this[int index] { get { return AddressBook.At(index); } }
        public void Add(Contact c) { AddressBook.Add(c); }

        public event ListChangedEventHandler ListChanged
        {
            add { AddressBook.Listen(this, value, true); }
            remove { AddressBook.Listen(this, value, false); }
        }
    }

    public class Contact
    {
        string first = "", middle = "", last = "", mobile = "", home = "", business = "", company = "",
            street = "", city = "", postalCode = "", country = "", body = "";

        public string FirstName { get { return first; } set { first = value ?? ""; } }
        public string MiddleName { get { return middle; } set { middle = value ?? ""; } }
        public string LastName { get { return last; } set { last = value ?? ""; } }
        public string MobileTelephoneNumber { get { return mobile; } set { mobile = value ?? ""; } }
        public string HomeTelephoneNumber { get { return home; } set { home = value ?? ""; } }
        public string BusinessTelephoneNumber { get { return business; } set { business = value ?? ""; } }
        public string CompanyTelephoneNumber { get { return company; } set { company = value ?? ""; } }
        public string HomeAddressStreet { get { return street; } set { street = value ?? ""; } }
        public string HomeAddressCity { get { return city; } set { city = value ?? ""; } }
        public string HomeAddressPostalCode { get { return postalCode; } set { postalCode = value ?? ""; } }
        public string HomeAddressCountry { get { return country; } set { country = value ?? ""; } }
        public string Body { get { return body; } set { body = value ?? ""; } }
        [XmlIgnore]
        public Image Picture { get; set; }
        public int ItemId { get; set; }

        /// <summary>Saves the address book and raises ItemChanged; a contact never added is not saved.</summary>
        public void Update() { AddressBook.Changed(this); }
    }

    public class Recipient
    {
        public Recipient(string address) { Address = address ?? ""; }
        public string Address { get; private set; }
    }

    public class Message
    {
    }

    public class SmsMessage : Message
    {
        string body = "";
        public string Body { get { return body; } set { body = value ?? ""; } }
        public Recipient From { get; set; }
    }

    /// <summary>The phone's one address book, kept in contacts.xml beside the program.</summary>
    static class AddressBook
    {
        static readonly object sync = new object();
        static readonly List<KeyValuePair<ContactCollection, ListChangedEventHandler>> listeners =
            new List<KeyValuePair<ContactCollection, ListChangedEventHandler>>();
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<Contact>));
        static List<Contact> list;

        static string FileName { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "contacts.xml"); } }

        static List<Contact> List
        {
            get
            {
                if (list == null)
                {
                    list = new List<Contact>();
                    if (File.Exists(FileName))
                        using (Stream s = File.OpenRead(FileName))
                            list = (List<Contact>)serializer.Deserialize(s);
                }
                return list;
            }
        }

        public static int Count { get { lock (sync) return List.Count; } }
        public static Contact At(int i) { lock (sync) return List[i]; }

        public static void Add(Contact c)
        {
            int index;
            lock (sync)
            {
                int id = 0;
                foreach (Contact x in List)
                    id = Math.Max(id, x.ItemId);
                c.ItemId = id + 1;
                List.Add(c);
                index = List.Count - 1;
                Save();
            }
            Raise(ListChangedType.ItemAdded, index);
        }

        public static void Changed(Contact c)
        {
            int index;
            lock (sync)
            {
                index = List.IndexOf(c);
                if (index < 0)
                    return;
                Save();
            }
            Raise(ListChangedType.ItemChanged, index);
        }

        public static void Reset()
        {
            lock (sync)
            {
                list = new List<Contact>();
                File.Delete(FileName);
            }
        }

        /// <summary>"First Middle Last" of the first contact with this number (digits compared), or null.</summary>
        public static string NameOf(string number)
        {
            string digits = Regex.Replace(number ?? "", @"\D", "");
            if (digits.Length == 0)
                return null;
            lock (sync)
                foreach (Contact c in List)
                    foreach (string n in new[] { c.MobileTelephoneNumber, c.HomeTelephoneNumber, c.BusinessTelephoneNumber, c.CompanyTelephoneNumber })
                        if (Regex.Replace(n, @"\D", "") == digits)
                            return string.Join(" ", new[] { c.FirstName, c.MiddleName, c.LastName }.Where(x => x != ""));
            return null;
        }

        public static void Listen(ContactCollection items, ListChangedEventHandler h, bool add)
        {
            lock (listeners)
            {
                if (add)
                    listeners.Add(new KeyValuePair<ContactCollection, ListChangedEventHandler>(items, h));
                else
                    listeners.RemoveAll(l => l.Key == items && l.Value == h);
            }
        }

        static void Save()
        {
            using (Stream s = File.Create(FileName))
                serializer.Serialize(s, list);
        }

        static void Raise(ListChangedType type, int index)
        {
            KeyValuePair<ContactCollection, ListChangedEventHandler>[] all;
            lock (listeners)
                all = listeners.ToArray();
            foreach (var l in all)
                l.Value(l.Key, new ListChangedEventArgs(type, index));
        }
    }
}

namespace Microsoft.WindowsMobile.PocketOutlook.MessageInterception
{
    public enum InterceptionAction
    {
        Notify,
        NotifyAndDelete,
    }

    public class MessageInterceptorEventArgs : EventArgs
    {
        public MessageInterceptorEventArgs(Message message) { Message = message; }
        public Message Message { get; private set; }
    }

    public delegate void MessageInterceptorEventHandler(object sender, MessageInterceptorEventArgs e);

    /// <summary>Raises MessageReceived for each SMS, on the creating thread when useFormThread is set.</summary>
    public class MessageInterceptor
    {
        static readonly List<MessageInterceptor> all = new List<MessageInterceptor>();
        readonly SynchronizationContext context;

        public event MessageInterceptorEventHandler MessageReceived;

        public MessageInterceptor(InterceptionAction action, bool useFormThread)
        {
            // The action is only stored: nothing keeps a message here, so NotifyAndDelete deletes
            // nothing, unlike the platform, which removes the intercepted message.
            InterceptionAction = action;
            context = useFormThread ? SynchronizationContext.Current : null;
            lock (all)
                all.Add(this);
        }

        public InterceptionAction InterceptionAction { get; private set; }

        internal static void Deliver(SmsMessage m)
        {
            MessageInterceptor[] list;
            lock (all)
                list = all.ToArray();
            MessageInterceptorEventArgs args = new MessageInterceptorEventArgs(m);
            foreach (MessageInterceptor i in list)
            {
                MessageInterceptor mi = i;
                SendOrPostCallback raise = _ =>
                {
                    MessageInterceptorEventHandler h = mi.MessageReceived;
                    if (h != null)
                        h(mi, args);
                };
                if (mi.context != null)
                    mi.context.Post(raise, null);
                else
                    raise(null);
            }
        }
    }
}

namespace Microsoft.WindowsMobile.Telephony
{
    public class Phone
    {
        /// <summary>Dials the number, as the `dial` command does.</summary>
        public void Talk(string number)
        {
            Device.Dial(number);
        }
    }
}
