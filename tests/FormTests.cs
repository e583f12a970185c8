using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using ikas_entegrasyon.models;
using ikas_entegrasyon.Properties;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;
using static ikas_entegrasyon.Tests.StandIns;

namespace ikas_entegrasyon.Tests
{
    public class FormTests : IClassFixture<StandIns>, IDisposable
    {
        /// <summary>
        /// Registry subkey that holds the saved grid layout; the default-view test expects it to be
        /// gone after a reset.
        /// </summary>
        private const string LayoutKey = "ikas_entegrasyon_frm_veriAlGonder_gw_urunler";
        private readonly StandIns standIns;

        public FormTests(StandIns standIns)
        {
            this.standIns = standIns;
            // Clears any saved view before each test so a layout left by an earlier test cannot
            // change column order or selection; Dispose clears it again afterwards.
            DeleteSavedView();
        }

        public void Dispose() => DeleteSavedView();

        private static void DeleteSavedView()
        {
            // Passing false makes a missing key no error, so both calls are harmless when nothing
            // was saved.
            Registry.CurrentUser.DeleteSubKey(LayoutKey, false);
            Registry.CurrentUser.DeleteSubKey("ikas_entegrasyon", false);
        }

        private static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            // Polls the condition and pumps the Windows message queue with DoEvents, so the form's
            // events and UI-thread continuations run on this test thread; after the given seconds,
            // 30 by default, it throws TimeoutException.
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Opens the window as the program does; when it is shown it lists the ERP products.</summary>
        private static frm_veriAlGonder Open()
        {
            var form = new frm_veriAlGonder();
            form.Show();
            // A data row in the grid view means the ERP product load has finished.
            WaitFor(() => Field<GridView>(form, "gw_urunler").DataRowCount > 0);
            return form;
        }

        /// <summary>
        /// Returns the inner grid's column names sorted by DisplayIndex, which is the on-screen
        /// left-to-right order rather than collection order; after urunAciklama is moved to
        /// DisplayIndex 1, it comes second.
        /// </summary>
        private static string[] ColumnOrder(frm_veriAlGonder form)
            => Grid(form).Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => c.Name).ToArray();

        /// <summary>
        /// Treats the first child control of grd_urunler as a DataGridView; the column checks go
        /// through it.
        /// </summary>
        private static DataGridView Grid(frm_veriAlGonder form) => (DataGridView)Field<GridControl>(form, "grd_urunler").Controls[0];

        [Fact]
        public void Start_shows_the_send_tab_with_its_button_and_grid_and_hides_the_order_tab()
        {
            using (var form = Open())
            {
                var tabs = Field<XtraTabControl>(form, "xtraTabControl1");
                // The tab list must hold exactly the send tab, so any other page left in TabPages
                // fails the test.
                Assert.Equal(new[] { "Ürün Gönder" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.Equal("Ürünleri Gönder", Field<SimpleButton>(form, "btn_urunleriGonder").Text);
                Assert.True(Field<GridControl>(form, "grd_urunler").Visible);
                Assert.False(Field<MarqueeProgressBarControl>(form, "marquee_durum").Visible);
            }
        }

        [Fact]
        public void Products_are_listed_one_row_each_with_their_variants()
        {
            using (var form = Open())
            {
                // GetRow gives the object bound to each of the first three rows, in the order the
                // ERP data lists them.
                var rows = Enumerable.Range(0, 3).Select(i => (mdl_v4Product)Field<GridView>(form, "gw_urunler").GetRow(i)).ToList();
                Assert.Equal(new[] { "TS-001", "KP-002", "CN-003" }, rows.Select(p => p.urunKodu));
                Assert.Equal(new[] { "8690000000011", "8690000000012", "8690000000013" }, rows[0].varyantlar.Select(v => v.barkod));
                Assert.Equal(new[] { "Beyaz", "Beyaz", "Siyah" }, rows[0].varyantlar.Select(v => v.renkAciklama));
                Assert.Equal(299.90m, rows[0].satisFiyati);
                Assert.Equal(249.90m, rows[0].indirimliSatisFiyati);
                Assert.Equal(20, rows[1].varyantlar.Single().envanter);
                Assert.Equal(3, Grid(form).Rows.Count);
            }
        }

        [Fact]
        public async Task A_database_error_comes_back_as_its_message()
        {
            string baglanti = Settings.Default.baglanti;
            Settings.Default["baglanti"] = "Data Source=127.0.0.1,1;Initial Catalog=ERP;User ID=sa;Password=x;Connect Timeout=3";
            try
            {
                cs_metodDonen md = await new dal_Urun().urunleriDbdenGetir();
                // The failure has to come back as durum false with the error text in deger, not as
                // an exception.
                Assert.False(md.durum);
                Assert.False(string.IsNullOrEmpty((string)md.deger));
            }
            finally { Settings.Default["baglanti"] = baglanti; }
        }

        /// <summary>
        /// Records every status text the marquee shows, selects the given rows, clicks send and
        /// returns the texts in order once the send is over.
        /// </summary>
        private static List<string> Send(frm_veriAlGonder form, params int[] rows)
        {
            var texts = new List<string>();
            var marquee = Field<MarqueeProgressBarControl>(form, "marquee_durum");
            var button = Field<SimpleButton>(form, "btn_urunleriGonder");
            marquee.TextChanged += (s, e) => texts.Add(marquee.Text);
            foreach (int row in rows) Field<GridView>(form, "gw_urunler").SelectRow(row);
            button.PerformClick();
            // Waiting for the first text proves the send has started, so the next wait can't pass
            // at once on the button's state from before the click.
            WaitFor(() => texts.Count > 0);
            WaitFor(() => button.Enabled && !marquee.Visible, 60);
            return texts;
        }

        private static void ChangeErpRow(string db, string barkod, decimal fiyat, int envanter)
        {
            var sqlite = Process.Start(new ProcessStartInfo("sqlite3", $"\"{db}\"") { UseShellExecute = false, RedirectStandardInput = true });
            // The inner single quotes make sqlite3 bind the barcode as text, not as a number.
            sqlite.StandardInput.WriteLine($".parameter set @barkod \"'{barkod}'\"");
            // Invariant culture keeps a dot as the decimal mark even under a Turkish culture,
            // which would write 700,00.
            sqlite.StandardInput.WriteLine($".parameter set @fiyat {fiyat.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            sqlite.StandardInput.WriteLine($".parameter set @envanter {envanter}");
            sqlite.StandardInput.WriteLine("UPDATE kct_ikas_urunler SET satisFiyati = @fiyat, envanter = @envanter WHERE barkod = @barkod;");
            sqlite.StandardInput.Close();
            // Waiting for exit makes sure the change is on disk before the form is opened again.
            sqlite.WaitForExit();
        }

        [Fact]
        public void Sending_creates_new_products_then_updates_price_and_stock()
        {
            JObject state;
            using (var form = Open())
            {
                List<string> texts = Send(form, 0, 1, 2);
                // One start message, then one "n / 3" text per selected product, in row order.
                Assert.Equal(new[] { "Ürünler İkaS'a Gönderiliyor...", " 1 / 3 Aktarılıyor...", " 2 / 3 Aktarılıyor...", " 3 / 3 Aktarılıyor..." }, texts);
            }
            state = standIns.IkasStateJson();
            // The sales channel whose name contains "daf"; every created product must be listed in
            // that channel and no other.
            string dafChannel = (string)state["salesChannels"].First(c => ((string)c["name"]).ToLower().Contains("daf"))["id"];
            var products = state["products"].ToList();
            Assert.Equal(new[] { "Pamuklu Tişört", "Kapüşonlu Sweatshirt", "Kanvas Çanta" }, products.Select(p => (string)p["name"]));
            Assert.All(products, p => Assert.Equal(new[] { dafChannel }, p["salesChannels"].Select(c => (string)c["id"])));
            Assert.Equal(new[] { "8690000000011", "8690000000012", "8690000000013" }, products[0]["variants"].Select(v => (string)v["barcodeList"].Single()));
            Assert.Equal(new[] { 12, 8, 5 }, products[0]["variants"].Select(v => (int)v["stocks"].Single()["stockCount"]));
            Assert.Equal(649m, (decimal)products[1]["variants"].Single()["prices"].Single()["sellPrice"]);

            // Changes the price and stock of the Kapüşonlu Sweatshirt variant's barcode in the ERP
            // data, then sends only row 1 again.
            ChangeErpRow(standIns.ErpDatabase, "8690000000021", 700m, 7);
            using (var form = Open())
                Send(form, 1);
            state = standIns.IkasStateJson();
            JToken product = state["products"].Single(p => (string)p["name"] == "Kapüşonlu Sweatshirt");
            // The product count is still three, so the second send updated the existing product
            // instead of creating another.
            Assert.Equal(3, state["products"].Count());
            Assert.Equal("Şardonlu kumaş.", (string)product["description"]);
            Assert.Equal("Şardonlu kumaş.", (string)product["shortDescription"]);
            JToken variant = product["variants"].Single();
            Assert.Equal(700m, (decimal)variant["prices"].Single()["sellPrice"]);
            // The discount price keeps its first-send value; only the sell price follows the ERP
            // change.
            Assert.Equal(599m, (decimal)variant["prices"].Single()["discountPrice"]);
            Assert.Equal((string)state["stockLocations"][0]["id"], (string)variant["stocks"].Single()["stockLocationId"]);
            Assert.Equal(7, (int)variant["stocks"].Single()["stockCount"]);

            // With ikas out of reach the send ends with a message and the button comes back.
            string ikasApiUrl = Settings.Default.ikasApiUrl;
            Settings.Default["ikasApiUrl"] = "http://127.0.0.1:1";
            var messages = new List<string>();
            var closer = new System.Windows.Forms.Timer { Interval = 100 };
            // Every 100 ms it records and closes each open form other than the send window; timer
            // ticks also run inside a modal dialog's own message loop, so an error message cannot
            // block the test.
            closer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => !(f is frm_veriAlGonder)).ToList().ForEach(f => { messages.Add(f.GetType().Name); f.Close(); });
            try
            {
                closer.Start();
                using (var form = Open())
                    Send(form, 1);
                // Exactly one message window must appear for the failed send.
                Assert.Single(messages);
            }
            finally { closer.Dispose(); Settings.Default["ikasApiUrl"] = ikasApiUrl; }
        }

        [Fact]
        public void A_saved_view_and_its_ticks_come_back_at_the_next_start()
        {
            string[] order;
            using (var form = Open())
            {
                // Moves the description column, widens marka, hides uzunNotHtml and ticks rows 0
                // and 2 before saving the view; after the form is reopened, all of these must come
                // back.
                Grid(form).Columns["urunAciklama"].DisplayIndex = 1;
                order = ColumnOrder(form);
                // Confirms that the move took effect, since 3 is the default position checked by
                // the default-view test.
                Assert.NotEqual(3, Grid(form).Columns["urunAciklama"].DisplayIndex);
                Grid(form).Columns["marka"].Width = 150;
                Grid(form).Columns["uzunNotHtml"].Visible = false;
                Field<GridView>(form, "gw_urunler").SelectRow(0);
                Field<GridView>(form, "gw_urunler").SelectRow(2);
                Field<BarButtonItem>(form, "btn_gorunumKaydet").PerformClick();
            }
            // Ticked rows are saved as comma-separated row indices in the seciliSatirlar value.
            Assert.Equal("0,2", Registry.CurrentUser.OpenSubKey("ikas_entegrasyon").GetValue("seciliSatirlar"));
            using (var form = Open())
            {
                Assert.Equal(order, ColumnOrder(form));
                Assert.Equal(150, Grid(form).Columns["marka"].Width);
                Assert.False(Grid(form).Columns["uzunNotHtml"].Visible);
                Assert.Equal(new[] { 0, 2 }, Field<GridView>(form, "gw_urunler").GetSelectedRows());
            }
        }

        [Fact]
        public void Default_view_removes_the_saved_layout_and_shows_the_default_columns()
        {
            using (var form = Open())
            {
                Grid(form).Columns["urunAciklama"].DisplayIndex = 1;
                Grid(form).Columns["uzunNotHtml"].Visible = false;
                Field<BarButtonItem>(form, "btn_gorunumKaydet").PerformClick();
                // The reset must both remove the saved layout key and put the default columns back
                // while the form is still open.
                Field<BarButtonItem>(form, "btn_varsayilanGorunum").PerformClick();
                Assert.Null(Registry.CurrentUser.OpenSubKey(LayoutKey));
                Assert.Equal(3, Grid(form).Columns["urunAciklama"].DisplayIndex);
                Assert.True(Grid(form).Columns["uzunNotHtml"].Visible);
            }
        }
    }
}
