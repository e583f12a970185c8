/*
 * Loads products from a database into a checkbox-selectable grid and pushes the selected rows to a
 * remote store API. Sending runs on a background task. It fetches an access token, sets it as the
 * bearer header on the shared HttpClient and reads the stock locations. Then, for each variant of
 * each selected row, it looks the barcode up, creates the product if it is missing, and updates
 * the product and its inventory. Grid layout and selected row handles are saved to the
 * current-user registry from a right-click menu and restored when the form is shown. Control
 * changes made from the background task go through Invoke.
 */
using static ikas_entegrasyon.dal_ikas;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using ikas_entegrasyon.models;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ikas_entegrasyon
{
    /// <summary>
    /// The grid gw_urunler is both what the user sees and the source of the rows that get sent.
    /// </summary>
    public class frm_veriAlGonder : DevExpress.XtraEditors.XtraForm
    {
        public frm_veriAlGonder()
        {
            // Builds every control and wires the event handlers; it must run before any handler
            // touches the grid or the marquee.
            InitializeComponent();

        }

        /// <summary>
        /// One data-access instance is shared by the database load, the send loop and the
        /// sales-channel button.
        /// </summary>
        dal_Urun dalUrun = new dal_Urun();

        private void frm_veriAlGonder_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends only when at least one row is checked. The work runs on the thread pool so the
        /// form stays responsive, and failures are reported by the OnlyOnFaulted continuation.
        /// </summary>
        private void btn_urunleriGonder_Click(object sender, EventArgs e)
        {


            if (gw_urunler.SelectedRowsCount > 0)
            {
                // Task.Run with an async lambda returns a task that tracks the whole body, so
                // exceptions thrown after any await still fault it and reach the continuation.
                Task.Run(async () =>
                {
                    // Progress bar ı göster

                    this.Invoke(new Action(() =>
                    {
                        // The code runs on a pool thread, so control changes are marshalled.
                        // Disabling the button stops a second click from starting a parallel run.
                        lytCntrl_marquee_durum.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                        marquee_durum.Text = "Ürünler İkaS'a Gönderiliyor...";
                        btn_urunleriGonder.Enabled = false;
                    }));

                    IkasTokenManager tokenManager = new IkasTokenManager();
                    // A null token goes to the else branch, which restores the controls and shows
                    // a message.
                    string token = await tokenManager.GetAccessTokenAsync();

                    if (token != null)
                    {
                        // The token is persisted to user settings before it is used.
                        Properties.Settings.Default.accessToken = token;
                        Properties.Settings.Default.Save();

                        // The token is set on the shared client's default headers, so every later
                        // request through that client carries it, replacing any earlier value.
                        IkasApiClient.httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                        IkasApiClient.httpClient.DefaultRequestHeaders.Accept.Clear();
                        IkasApiClient.httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));


                        // Stok lokasyonlarını getir
                        string responseStockLocation = await dalUrun.stokLokasyonlariniGetirAsync();

                        // Stok Lokasyonları ID lerini yazdır
                        JObject stockLocations = JObject.Parse(responseStockLocation);

                        // Liste oluştur
                        var listStockLocations = stockLocations["Result"]["data"]["listStockLocation"].Select(x => x["id"].ToString()).ToList();


                        // Counts processed selected rows for the progress text; the third of five
                        // selected rows shows " 3 / 5 Aktarılıyor...".
                        int sayac = 0;

                        // gw_urunler controlünde seçili olan satırların modeli
                        for (int i = 0; i < gw_urunler.RowCount; i++)
                        {
                            // The loop walks row handles 0 to RowCount-1, and IsDataRow skips
                            // group rows, which have no bound product.
                            if (gw_urunler.IsDataRow(i))
                            {
                                // Seçili olan satırları bul
                                if (gw_urunler.IsRowSelected(i))
                                {
                                    sayac++;
                                    // marquee durum constroluna sürekli olarak yeni değer ata
                                    marquee_durum.Invoke(new Action(() => marquee_durum.Text = $" {sayac} / " + gw_urunler.SelectedRowsCount + " Aktarılıyor..."));

                                    // GetRow returns the bound object, so the cast needs the
                                    // grid's data source to hold mdl_v4Product items.
                                    mdl_v4Product product = (mdl_v4Product)gw_urunler.GetRow(i);



                                    // Varyant Barkodu İkaSta var mı bak
                                    // Variant Barkodu girilerek bakılacak
                                    // Eğer varsa variantıda alınacak 

                                    foreach (varyant varyantItem in product.varyantlar)
                                    {
                                        // Barkoda göre Kontrol et İkasda var mı 

                                        JObject donen = JObject.Parse(await dalUrun.urunBarkodKayitliMiKontrol(varyantItem.barkod));
                                        // Both ids start null for each variant; they stay null if
                                        // the barcode cannot be found even after creation.
                                        string productId = null;
                                        string varyantId = null;

                                        // A Count of 0 means the barcode is not registered. The
                                        // whole product with all its variants is created, then the
                                        // lookup is repeated to get server ids. For a product with
                                        // two variants, the first variant creates it and the
                                        // second is then found directly.
                                        if (int.Parse(donen["Count"].ToString()) == 0)
                                        {
                                            // Ürünü bütün varyantlarıyla ekle, bu varyantın id lerini barkoddan yeniden al
                                            await dalUrun.urunKaydetAsync(product);
                                            donen = JObject.Parse(await dalUrun.urunBarkodKayitliMiKontrol(varyantItem.barkod));
                                        }
                                        if (int.Parse(donen["Count"].ToString()) > 0)
                                        {
                                            // Ürün Var Güncelle
                                            productId = donen["Results"][0]["productId"].ToString();
                                            // When several results match the barcode, only the
                                            // first is used.
                                            varyantId = donen["Results"][0]["variantId"].ToString();
                                        }

                                        // ProductID ve Varyant Id Varsa, bu ürünü güncelle.

                                        if (productId != null && varyantId != null)
                                        {
                                            // The update runs once per variant, so a product with
                                            // three variants is updated three times, each followed
                                            // by a two-second pause. Thread.Sleep blocks the pool
                                            // thread, not the form.
                                            await dalUrun.urunGuncelleAsync(productId, varyantId, product);

                                            // bekle 2 sn
                                            Thread.Sleep(2000);
                                        }



                                        //  Envantere bak

                                        if (productId != null && varyantId != null)
                                        {
                                            // Inventory is written only to the first stock
                                            // location. An empty location list throws here, which
                                            // faults the task and shows the failure message.
                                            await dalUrun.urunEnvanterGuncelleAsync(productId, varyantId, listStockLocations[0], varyantItem.envanter);
                                        }

                                        productId = null;
                                        varyantId = null;
                                    }
                                }
                            }
                        }

                        // On success the marquee is hidden and the button re-enabled, with no
                        // message shown.
                        this.Invoke(new Action(() =>
                        {
                            lytCntrl_marquee_durum.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                            btn_urunleriGonder.Enabled = true;
                        }));
                    }
                    else
                    {
                        this.Invoke(new Action(() =>
                        {
                            lytCntrl_marquee_durum.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                            btn_urunleriGonder.Enabled = true;
                            DevExpress.XtraEditors.XtraMessageBox.Show("Access Token Alınamadı: " );
                        }));
                    }

                }).ContinueWith(t => this.Invoke(new Action(() =>
                {
                    // Runs only when the task faults. GetBaseException unwraps the
                    // AggregateException so the innermost error text is shown.
                    lytCntrl_marquee_durum.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    btn_urunleriGonder.Enabled = true;
                    DevExpress.XtraEditors.XtraMessageBox.Show("Ürünler Gönderilemedi: " + t.Exception.GetBaseException().Message);
                })), TaskContinuationOptions.OnlyOnFaulted);
            }
            else
            {
                // Shown when no row is checked; nothing is sent.
                DevExpress.XtraEditors.XtraMessageBox.Show("Önce gönderilecek ürünleri seçmelisiniz?", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Runs on the form's thread, and the await resumes on that context, so controls are set
        /// directly. When durum is false, deger holds the error text shown to the user.
        /// </summary>
        private async Task databasedenUrunleriGetir()
        {
            lytCntrl_marquee_durum.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            marquee_durum.Text = "Ürünler Database'den Alınıyor...";

            cs_metodDonen mdUrunler = await dalUrun.urunleriDbdenGetir();
            if (mdUrunler.durum == true)
            {
                grd_urunler.DataSource = mdUrunler.deger;
                lytCntrl_marquee_durum.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
            else
            {
                lytCntrl_marquee_durum.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                DevExpress.XtraEditors.XtraMessageBox.Show("Ürünler Alınamadı: " + mdUrunler.deger);
            }

        }

        /// <summary>
        /// Only a right click opens the layout menu, at the cursor's screen position.
        /// </summary>
        private void gw_urunler_RowClick(object sender, RowClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                popupMenu_gwUrunler.ShowPopup(Control.MousePosition);
            }
        }

        /// <summary>
        /// Saves the column layout and the checked rows; any registry error is ignored.
        /// </summary>
        private void btn_gorunumKaydet_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
           

            // Sütunların düzenini kaydet
            gw_urunler.SaveLayoutToRegistry("ikas_entegrasyon_frm_veriAlGonder_gw_urunler");


            // Seçili Satırları Kaydetme Kaydet
            try
            {
                RegistryKey myKey = Registry.CurrentUser.CreateSubKey("ikas_entegrasyon");
                // Row handles are joined with commas, so rows 0, 3 and 7 are stored as "0,3,7".
                // These are grid positions, not product identifiers.
                myKey.SetValue("seciliSatirlar", String.Join(",",gw_urunler.GetSelectedRows()));
                myKey.Flush();
                myKey.Close();
            }
            catch (Exception ex)
            {
             
            }
        }

        /// <summary>
        /// Removes the saved layout and rebuilds the columns from the data source.
        /// </summary>
        private void btn_varsayilanGorunum_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
           

            // Kayıtlı sütun düzenini sil daha sonra defaultu çek

            try
            {
                // DeleteSubKey throws when the key does not exist; the catch then also skips
                // PopulateColumns.
                Registry.CurrentUser.DeleteSubKey("ikas_entegrasyon_frm_veriAlGonder_gw_urunler");
                gw_urunler.PopulateColumns();
            }
            catch (Exception ex)
            {
               
            }
        }

        /// <summary>
        /// The load is not awaited, so the code below runs once the load yields at its first
        /// pending await. The row count and selected rows seen here can come from the grid before
        /// the data arrives.
        /// </summary>
        private void frm_veriAlGonder_Shown(object sender, EventArgs e)
        {
            // Ürünleri Database den çek
            databasedenUrunleriGetir();

            // Eğer gridin içinde satırlar çekilmiş ise kaydedilmiş görünüme kur
            if (gw_urunler.DataRowCount > 0)
            {
                try
                {
                    // After the stored layout is applied, the selection options are set again so
                    // checkbox multi-select holds whatever the layout stored.
                    gw_urunler.RestoreLayoutFromRegistry("ikas_entegrasyon_frm_veriAlGonder_gw_urunler");
                    gw_urunler.OptionsSelection.CheckBoxSelectorColumnWidth = 25;
                    gw_urunler.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
                    gw_urunler.OptionsSelection.MultiSelect = true;
                }
                catch (Exception ex)
                {

                   
                }
            }

            // Kaydedilen Satırları Seçme
            try
            {
                // CreateSubKey opens the key, or creates it if it is missing, so GetValue yields
                // null when nothing was saved yet.
                RegistryKey myKey = Registry.CurrentUser.CreateSubKey("ikas_entegrasyon");
                var seciliSatirlar = myKey.GetValue("seciliSatirlar")?.ToString();
                myKey.Close();
                if (seciliSatirlar != null)
                {
                    // All entries are parsed before any row is selected. One non-numeric entry
                    // throws here, and no saved rows are selected.
                    var array = seciliSatirlar.Split(',').Select(x => int.Parse(x)).ToArray();

                    foreach (var item in array)
                    {
                        gw_urunler.SelectRow(item);
                    }
                }
            }
            catch (Exception ex)
            {
               
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
          
            // The returned task is neither awaited nor observed, so the handler returns at once.
            dalUrun.satiskanallariGetirAsync();
        }

        /// <summary>
        /// Disposes the components container, which owns the popup menu and bar manager, before the
        /// base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Root hosts the tab control. The product page's layoutControl2 holds the send button, the
        /// grid and the marquee, whose layout item starts hidden. The order-pull page is created
        /// with PageVisible false.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            xtraTabPage_urunGonder = new DevExpress.XtraTab.XtraTabPage();
            layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            marquee_durum = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            btn_urunleriGonder = new DevExpress.XtraEditors.SimpleButton();
            grd_urunler = new DevExpress.XtraGrid.GridControl();
            gw_urunler = new DevExpress.XtraGrid.Views.Grid.GridView();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            lytCntrl_marquee_durum = new DevExpress.XtraLayout.LayoutControlItem();
            xtraTabPage_siparisCek = new DevExpress.XtraTab.XtraTabPage();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            popupMenu_gwUrunler = new DevExpress.XtraBars.PopupMenu(components);
            btn_gorunumKaydet = new DevExpress.XtraBars.BarButtonItem();
            btn_varsayilanGorunum = new DevExpress.XtraBars.BarButtonItem();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)xtraTabControl1).BeginInit();
            xtraTabControl1.SuspendLayout();
            xtraTabPage_urunGonder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutControl2).BeginInit();
            layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)marquee_durum.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)grd_urunler).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gw_urunler).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lytCntrl_marquee_durum).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)popupMenu_gwUrunler).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(xtraTabControl1);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(779, 747);
            layoutControl1.TabIndex = 4;
            layoutControl1.Text = "layoutControl1";
            // 
            // xtraTabControl1
            // 
            xtraTabControl1.Location = new System.Drawing.Point(12, 12);
            xtraTabControl1.Name = "xtraTabControl1";
            xtraTabControl1.SelectedTabPage = xtraTabPage_urunGonder;
            xtraTabControl1.Size = new System.Drawing.Size(755, 723);
            xtraTabControl1.TabIndex = 4;
            xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { xtraTabPage_urunGonder, xtraTabPage_siparisCek });
            // 
            // xtraTabPage_urunGonder
            // 
            xtraTabPage_urunGonder.Controls.Add(layoutControl2);
            xtraTabPage_urunGonder.Name = "xtraTabPage_urunGonder";
            xtraTabPage_urunGonder.Size = new System.Drawing.Size(753, 698);
            xtraTabPage_urunGonder.Text = "Ürün Gönder";
            // 
            // layoutControl2
            // 
            layoutControl2.Controls.Add(marquee_durum);
            layoutControl2.Controls.Add(btn_urunleriGonder);
            layoutControl2.Controls.Add(grd_urunler);
            layoutControl2.Dock = DockStyle.Fill;
            layoutControl2.Location = new System.Drawing.Point(0, 0);
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup1;
            layoutControl2.Size = new System.Drawing.Size(753, 698);
            layoutControl2.TabIndex = 0;
            layoutControl2.Text = "layoutControl2";
            // 
            // marquee_durum
            // 
            marquee_durum.EditValue = "Hazırlanıyor...";
            marquee_durum.Location = new System.Drawing.Point(12, 672);
            marquee_durum.Name = "marquee_durum";
            marquee_durum.Properties.ShowTitle = true;
            marquee_durum.Size = new System.Drawing.Size(729, 14);
            marquee_durum.StyleController = layoutControl2;
            marquee_durum.TabIndex = 6;
            // 
            // btn_urunleriGonder
            // 
            btn_urunleriGonder.ImageOptions.SvgImage = Properties.Resources.moveup;
            btn_urunleriGonder.Location = new System.Drawing.Point(12, 12);
            btn_urunleriGonder.Name = "btn_urunleriGonder";
            btn_urunleriGonder.Size = new System.Drawing.Size(117, 36);
            btn_urunleriGonder.StyleController = layoutControl2;
            btn_urunleriGonder.TabIndex = 5;
            btn_urunleriGonder.Text = "Ürünleri Gönder";
            btn_urunleriGonder.Click += btn_urunleriGonder_Click;
            // 
            // grd_urunler
            // 
            grd_urunler.Location = new System.Drawing.Point(12, 52);
            grd_urunler.MainView = gw_urunler;
            grd_urunler.Name = "grd_urunler";
            grd_urunler.Size = new System.Drawing.Size(729, 616);
            grd_urunler.TabIndex = 4;
            grd_urunler.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gw_urunler });
            // 
            // gw_urunler
            // 
            gw_urunler.Appearance.HeaderPanel.Options.UseTextOptions = true;
            gw_urunler.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gw_urunler.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            gw_urunler.ColumnPanelRowHeight = 40;
            gw_urunler.GridControl = grd_urunler;
            gw_urunler.Name = "gw_urunler";
            gw_urunler.OptionsBehavior.Editable = false;
            gw_urunler.OptionsLayout.Columns.StoreAllOptions = true;
            gw_urunler.OptionsLayout.Columns.StoreAppearance = true;
            gw_urunler.OptionsLayout.StoreAllOptions = true;
            gw_urunler.OptionsLayout.StoreAppearance = true;
            gw_urunler.OptionsLayout.StoreFormatRules = true;
            gw_urunler.OptionsMenu.ShowConditionalFormattingItem = true;
            gw_urunler.OptionsSelection.CheckBoxSelectorColumnWidth = 25;
            gw_urunler.OptionsSelection.MultiSelect = true;
            gw_urunler.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            gw_urunler.OptionsView.ColumnAutoWidth = false;
            gw_urunler.OptionsView.ShowGroupPanel = false;
            gw_urunler.RowClick += gw_urunler_RowClick;
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem2, layoutControlItem3, emptySpaceItem1, lytCntrl_marquee_durum });
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Size = new System.Drawing.Size(753, 698);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = grd_urunler;
            layoutControlItem2.Location = new System.Drawing.Point(0, 40);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(733, 620);
            layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = btn_urunleriGonder;
            layoutControlItem3.Location = new System.Drawing.Point(0, 0);
            layoutControlItem3.MaxSize = new System.Drawing.Size(121, 40);
            layoutControlItem3.MinSize = new System.Drawing.Size(121, 40);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new System.Drawing.Size(121, 40);
            layoutControlItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem3.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(121, 0);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(612, 40);
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // lytCntrl_marquee_durum
            // 
            lytCntrl_marquee_durum.Control = marquee_durum;
            lytCntrl_marquee_durum.Location = new System.Drawing.Point(0, 660);
            lytCntrl_marquee_durum.Name = "lytCntrl_marquee_durum";
            lytCntrl_marquee_durum.Size = new System.Drawing.Size(733, 18);
            lytCntrl_marquee_durum.TextSize = new System.Drawing.Size(0, 0);
            lytCntrl_marquee_durum.TextVisible = false;
            lytCntrl_marquee_durum.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // xtraTabPage_siparisCek
            // 
            xtraTabPage_siparisCek.Name = "xtraTabPage_siparisCek";
            xtraTabPage_siparisCek.PageVisible = false;
            xtraTabPage_siparisCek.Size = new System.Drawing.Size(753, 698);
            xtraTabPage_siparisCek.Text = "Sipariş Çek";
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem1 });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(779, 747);
            Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = xtraTabControl1;
            layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(759, 727);
            layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // popupMenu_gwUrunler
            // 
            popupMenu_gwUrunler.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(btn_gorunumKaydet), new DevExpress.XtraBars.LinkPersistInfo(btn_varsayilanGorunum) });
            popupMenu_gwUrunler.Manager = barManager1;
            popupMenu_gwUrunler.Name = "popupMenu_gwUrunler";
            // 
            // btn_gorunumKaydet
            // 
            btn_gorunumKaydet.Caption = "Görünüm Kaydet";
            btn_gorunumKaydet.Id = 0;
            btn_gorunumKaydet.ImageOptions.Image = Properties.Resources.save_16x16;
            btn_gorunumKaydet.ImageOptions.LargeImage = Properties.Resources.save_32x32;
            btn_gorunumKaydet.Name = "btn_gorunumKaydet";
            btn_gorunumKaydet.ItemClick += btn_gorunumKaydet_ItemClick;
            // 
            // btn_varsayilanGorunum
            // 
            btn_varsayilanGorunum.Caption = "Varsayılan Görünüm";
            btn_varsayilanGorunum.Id = 1;
            btn_varsayilanGorunum.ImageOptions.Image = Properties.Resources.refreshpivottable_16x16;
            btn_varsayilanGorunum.ImageOptions.LargeImage = Properties.Resources.refreshpivottable_32x32;
            btn_varsayilanGorunum.Name = "btn_varsayilanGorunum";
            btn_varsayilanGorunum.ItemClick += btn_varsayilanGorunum_ItemClick;
            // 
            // barManager1
            // 
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { btn_gorunumKaydet, btn_varsayilanGorunum });
            barManager1.MaxItemId = 2;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Size = new System.Drawing.Size(779, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 747);
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Size = new System.Drawing.Size(779, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Size = new System.Drawing.Size(0, 747);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(779, 0);
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Size = new System.Drawing.Size(0, 747);
            // 
            // frm_veriAlGonder
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(779, 747);
            Controls.Add(layoutControl1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "frm_veriAlGonder";
            Text = "Veri Al / Gönder";
            WindowState = FormWindowState.Maximized;
            Load += frm_veriAlGonder_Load;
            Shown += frm_veriAlGonder_Shown;
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)xtraTabControl1).EndInit();
            xtraTabControl1.ResumeLayout(false);
            xtraTabPage_urunGonder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutControl2).EndInit();
            layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)marquee_durum.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)grd_urunler).EndInit();
            ((System.ComponentModel.ISupportInitialize)gw_urunler).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)lytCntrl_marquee_durum).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)popupMenu_gwUrunler).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Container passed to the popup menu and bar manager so that Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_urunGonder;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraGrid.GridControl grd_urunler;
        private DevExpress.XtraGrid.Views.Grid.GridView gw_urunler;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_siparisCek;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.SimpleButton btn_urunleriGonder;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraEditors.MarqueeProgressBarControl marquee_durum;
        /// <summary>
        /// Progress is shown and hidden by switching this layout item's Visibility rather than the
        /// marquee control itself.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlItem lytCntrl_marquee_durum;
        private DevExpress.XtraBars.PopupMenu popupMenu_gwUrunler;
        private DevExpress.XtraBars.BarButtonItem btn_gorunumKaydet;
        private DevExpress.XtraBars.BarButtonItem btn_varsayilanGorunum;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
    }
}
