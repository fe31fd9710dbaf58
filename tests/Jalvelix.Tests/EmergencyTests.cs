/*
 * Drives the emergency contacts tab end to end. Each test launches the app, adds two contacts
 * through the add form, then adds, edits, calls or deletes. It checks the result in the list bound
 * to the tab's view model and in a new database context. The helpers reach every page from the
 * root tabbed page of the main navigation page, so AppStart.Launch must run first. Saves and
 * reloads finish after a command returns, so each step that depends on one waits with
 * AppStart.Until.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class EmergencyTests
    {
        /// <summary>
        /// The root tabbed page is taken as the first page on the main navigation page's stack.
        /// Either cast throws if the app was not launched with that layout.
        /// </summary>
        static JalvelixTabbedPage Tabs() => (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];

        static EmergencyContactPage ContactsPage() => Tabs().Children.OfType<EmergencyContactPage>().Single();

        /// <summary>
        /// This is evaluated anew on each call, so a check always reads the page's current binding
        /// context rather than one captured earlier.
        /// </summary>
        static EmergencyViewModel Contacts() => (EmergencyViewModel)ContactsPage().BindingContext;

        /// <summary>
        /// Each check gets a new context, so it reads what is stored rather than what a context
        /// already tracks. Callers dispose it with using.
        /// </summary>
        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>Opens the contacts' tab and waits for the list to show as many contacts.</summary>
        static async Task<EmergencyViewModel> ShowContacts(int count)
        {
            Tabs().CurrentPage = ContactsPage();
            // Before the binding context is set, Contacts() yields null. The null-conditional
            // turns that into a false comparison, so the wait keeps going instead of throwing.
            await AppStart.Until(() => Contacts()?.ContactBag.Count == count);
            return Contacts();
        }

        /// <summary>Fills in the contact form that is open and saves it; the form closes.</summary>
        static async Task SaveForm(EditEmergencyContactsPage form, string name, string phone)
        {
            var viewModel = (AddEmergencyViewModel)form.BindingContext;
            // A null name leaves the name already in the form. The edit test uses this to change
            // only the phone.
            if (name != null)
                viewModel.Contact.Name = name;
            viewModel.Contact.Phone = phone;
            // Execute returns nothing to await. The save is judged done when the form leaves the
            // contacts page's navigation stack.
            viewModel.SaveCommand.Execute(null);
            await AppStart.Until(() => !ContactsPage().Navigation.NavigationStack.Contains(form));
        }

        /// <summary>Adds a contact through the form in add mode, pushed as the contacts' page pushes it.</summary>
        static async Task AddContact(string name, string phone)
        {
            // Built with no arguments, the form opens in add mode, unlike the edit form that
            // selecting a row opens.
            var form = new EditEmergencyContactsPage();
            await ContactsPage().Navigation.PushAsync(form);
            await SaveForm(form, name, phone);
        }

        static async Task<EmergencyViewModel> LaunchWithTwoContacts()
        {
            // The list must start empty, count 0, so the two added contacts are the only ones the
            // later checks see.
            AppStart.Launch();
            await ShowContacts(0);
            await AddContact("Police", "112");
            await AddContact("Doctor", "555-0100");
            return await ShowContacts(2);
        }

        [Fact]
        public async Task AddContacts_ShowInTheList_AndInTheDatabase()
        {
            var contacts = await LaunchWithTwoContacts();

            // Police is added first but the list is expected to show Doctor first, so it is
            // checked as ordered by name.
            Assert.Equal(new[] { ("Doctor", "555-0100"), ("Police", "112") }, contacts.ContactBag.Select(c => (c.Name, c.Phone)));
            Assert.False(contacts.NoRecordsFound);
            using var db = Database();
            // Tuple literals cannot appear in an expression tree. OrderBy runs in the query, and
            // AsEnumerable moves the tuple projection into LINQ to Objects.
            Assert.Equal(new[] { ("Doctor", "555-0100"), ("Police", "112") }, db.EmergencyContacts.OrderBy(c => c.Name).AsEnumerable().Select(c => (c.Name, c.Phone)));
        }

        [Fact]
        public async Task EditContact_ChangesItInTheList_AndInTheDatabase()
        {
            var contacts = await LaunchWithTwoContacts();
            var doctor = contacts.ContactBag.Single(c => c.Name == "Doctor");

            // Setting SelectedItem is how a row tap reaches the page. The edit form is then
            // expected to be on top of the stack at once, with no wait.
            ContactsPage().FindByName<ListView>("EmergencyContactListView").SelectedItem = doctor;
            var form = (EditEmergencyContactsPage)ContactsPage().Navigation.NavigationStack.Last();
            // Passing null keeps the name Doctor, so only the phone changes.
            await SaveForm(form, null, "555-0199");

            // SingleOrDefault with ?. yields null while no Doctor row is present, so the wait
            // continues during a reload.
            await AppStart.Until(() => Contacts().ContactBag.SingleOrDefault(c => c.Name == "Doctor")?.Phone == "555-0199");
            using var db = Database();
            // A count of 2 shows the edit updated the row instead of adding a third.
            Assert.Equal(2, db.EmergencyContacts.Count());
            // The row is looked up by the Id taken from the list item, so the edit must keep that
            // Id.
            Assert.Equal("555-0199", db.EmergencyContacts.Single(c => c.Id == doctor.Id).Phone);
            Assert.Equal("112", db.EmergencyContacts.Single(c => c.Name == "Police").Phone);
        }

        [Fact]
        public async Task CallContact_DialsItsNumber()
        {
            var contacts = await LaunchWithTwoContacts();
            // Numbers dialed by earlier tests are cleared, so the check sees only this tap.
            PhoneDialer.Dialed.Clear();

            // The assertion that follows has no wait, so the dial is expected to happen before
            // TapRowAction returns.
            AppStart.TapRowAction(ContactsPage().FindByName<ListView>("EmergencyContactListView"), contacts.ContactBag.Single(c => c.Name == "Police"), "Call");

            Assert.Equal(new[] { "112" }, PhoneDialer.Dialed);
        }

        [Fact]
        public async Task DeleteContact_TakesItOffTheList_AndTheDatabase()
        {
            var contacts = await LaunchWithTwoContacts();
            var deleted = contacts.ContactBag.Single(c => c.Name == "Doctor");

            AppStart.TapRowAction(ContactsPage().FindByName<ListView>("EmergencyContactListView"), deleted, "Delete");

            // This waits on the view model captured before the delete. The same bag instance is
            // expected to shrink, not be replaced.
            await AppStart.Until(() => contacts.ContactBag.Count == 1);
            Assert.Equal("Police", contacts.ContactBag.Single().Name);
            using var db = Database();
            // The deleted contact's row must be gone from the table entirely; only Police remains.
            Assert.Equal(new[] { "Police" }, db.EmergencyContacts.Select(c => c.Name));
        }
    }
}
