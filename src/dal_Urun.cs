/*
 * Moves product data from a SQL Server view to a GraphQL admin API. urunleriDbdenGetir reads the
 * view and folds its flat rows into mdl_v4Product objects with their varyant lists. Each other
 * method posts one GraphQL query or mutation to Settings.Default.ikasApiUrl plus the admin path,
 * using the bearer token in Settings.Default.accessToken. urunKaydetAsync creates a product and
 * first calls satiskanallariGetirAsync to pick its sales channels, while the lookup, update, stock
 * and stock-location methods return a JSON string with a Success flag instead of throwing on an
 * HTTP error status. Network failures and any error inside satiskanallariGetirAsync still
 * propagate as exceptions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using System.Dynamic;
using ikas_entegrasyon.Properties;
using ikas_entegrasyon.models;

namespace ikas_entegrasyon
{
    /// <summary>
    /// Inherits from IkasApiClient, whose httpClient member is used only by
    /// satiskanallariGetirAsync; every other API method creates and disposes its own HttpClient for
    /// each call.
    /// </summary>
    public class dal_Urun : IkasApiClient
    {
        /// <summary>
        /// On success durum is true and deger holds the List&lt;mdl_v4Product&gt;; on any failure,
        /// including connection errors and unexpected column types, durum is false and deger holds
        /// the exception message. The method contains no await, so the query runs synchronously
        /// before the returned task completes.
        /// </summary>
        public async Task<cs_metodDonen> urunleriDbdenGetir()
        {
            cs_metodDonen md = new cs_metodDonen();

            try
            {
                // The connection is disposed when the block is left, including when an exception
                // goes to the catch.
                using (SqlConnection baglanti = new SqlConnection(Settings.Default.baglanti))
                {
                    // Every column of the view is loaded, and the grouping below expects one row
                    // per variant with the product columns repeated on each row.
                    SqlCommand komut = new SqlCommand(@"
select * from vwkct_ikas_urunler", baglanti);

                    SqlDataAdapter adapter = new SqlDataAdapter(komut);
                    DataTable dtUrunler = new DataTable();
                    // Fill opens and closes the connection itself. The anonymous-type key compares
                    // all ten product columns by value, so rows merge into one product only when
                    // all of them match; two rows with the same urunId but different satisFiyati
                    // yield two products. Each row in a group becomes one varyant. Field<Guid>,
                    // Field<decimal> and Field<int> throw on a DBNull, which lands in the catch
                    // below, while string columns come back null.
                    adapter.Fill(dtUrunler);

                    // varyantları products nesnesine ekleyelim
                    var products = dtUrunler.AsEnumerable()
                       .GroupBy(r => new
                       {
                            UrunId = r.Field<Guid>("urunId"),
                            UrunKodu = r.Field<string>("urunKodu"),
                            UrunAciklama = r.Field<string>("urunAciklama"),
                            Marka = r.Field<string>("marka"),
                            UrunGrubu = r.Field<string>("urunGrubu"),
                            UzunNot = r.Field<string>("uzunNot"),
                            UzunNotHtml = r.Field<string>("uzunNotHtml"),
                            SatisFiyati = r.Field<decimal>("satisFiyati"),
                            IndirimliSatisFiyati = r.Field<decimal>("indirimliSatisFiyati"),
                            UrunTipi = r.Field<string>("urunTipi"),
                       })
                       .Select(g => new mdl_v4Product
                       {
                           urunId = g.Key.UrunId,
                           urunKodu = g.Key.UrunKodu,
                           urunAciklama = g.Key.UrunAciklama,
                           marka = g.Key.Marka,
                           urunGrubu = g.Key.UrunGrubu,
                           uzunNot = g.Key.UzunNot,
                           uzunNotHtml = g.Key.UzunNotHtml,
                           satisFiyati = g.Key.SatisFiyati,
                           indirimliSatisFiyati = g.Key.IndirimliSatisFiyati,
                           urunTipi = g.Key.UrunTipi,
                           varyantlar = g.Select(r => new varyant
                           {
                               varyantId = r.Field<Guid>("varyantId"),
                               renkKodu = r.Field<string>("renkKodu"),
                               renkAciklama = r.Field<string>("renkAciklama"),
                               bedenKodu = r.Field<string>("bedenKodu"),
                               envanter = r.Field<int>("envanter"),
                               barkod = r.Field<string>("barkod")
                           }).ToList()
                       }).ToList();

                    // deger carries the product list here but a string in the catch branch, so
                    // callers must check durum before casting it.
                    md.durum = true;
                    md.deger = products;
                    return md;
                }

            }
            catch (Exception ex)
            {
                md.durum = false;
                md.deger = ex.Message;
                return md;
            }

        }


        /// <summary>
        /// Builds a CreateProductInput out of nested ExpandoObjects, which Json.NET writes as plain
        /// JSON objects with null members written as null, and posts the createProduct mutation.
        /// The raw response body is returned in every case. A non-success status is only printed to
        /// the console, and a 2xx body can still hold a GraphQL errors array, so the caller has to
        /// parse the result.
        /// </summary>
        public async Task<string> urunKaydetAsync(mdl_v4Product _mdlV4Product)
        {
            

            // Input nesnesine ekleme yapıyoruz
            dynamic input = new ExpandoObject();

            input.name = _mdlV4Product.urunAciklama; //math yerine urunAciklama olarak düzenleme yapıldı 03.102025
            input.type = _mdlV4Product.urunTipi;
            input.brand = new ExpandoObject();
            // The plain uzunNot text, not uzunNotHtml, becomes the product description.
            input.description = _mdlV4Product.uzunNot;
            input.brand.name = _mdlV4Product.marka;
            // The channel lookup runs before any variant is built; an exception from it leaves
            // this method and no product is sent.
            input.salesChannels = await satiskanallariGetirAsync();
            input.variants = new List<dynamic>();
            // One API variant is produced per varyant; an empty varyantlar list sends an empty
            // variants array.
            foreach (varyant varyantItem in _mdlV4Product.varyantlar)
            {
                dynamic variant = new ExpandoObject();
                variant.weight = null;
                variant.unit = null;
                // The barcode serves as both the SKU and the only entry of barcodeList, which is
                // the field urunBarkodKayitliMiKontrol later matches against.
                variant.sku = varyantItem.barkod;
                variant.sellIfOutOfStock = null;
                variant.isActive = true;
                variant.images = new List<object>();
                variant.hsCode = null;
                variant.barcodeList = new List<dynamic>
                {
                    varyantItem.barkod
                };
                // Exactly two variant values are always sent. Under the fixed type name Renk the
                // colour comes from renkAciklama, not renkKodu, and under Boyut the size comes
                // from bedenKodu.
                variant.variantValues = new List<dynamic>
                {
                    new ExpandoObject(),
                    new ExpandoObject()
                };
                variant.variantValues[0].selectionType = null;
                variant.variantValues[0].variantTypeName = "Renk";
                variant.variantValues[0].variantValueName = varyantItem.renkAciklama;
                variant.variantValues[1].selectionType = null;
                variant.variantValues[1].variantTypeName = "Boyut";
                variant.variantValues[1].variantValueName = varyantItem.bedenKodu;
                variant.prices = new List<dynamic>
                {
                    new ExpandoObject()
                };
                variant.prices[0].priceListId = null;
                // Every variant gets the product-level satisFiyati and indirimliSatisFiyati, so
                // variants of one product cannot carry different prices through this call.
                // priceListId and currency are left null.
                variant.prices[0].sellPrice = _mdlV4Product.satisFiyati;
                variant.prices[0].discountPrice = _mdlV4Product.indirimliSatisFiyati;
                variant.prices[0].currency = null;
                variant.prices[0].buyPrice = null;
                input.variants.Add(variant);
            }

            //GraphQL sorgusu
            string query = @"mutation ($input: CreateProductInput!) {
  createProduct(input: $input) {
    id
    name
  }
}";


            // JSON payload oluşturma
            var payload = new
            {
                query = query,
                variables = new
                {
                    input = input
                }
            };


            // --- HTTP Client ve Request ---
            using (HttpClient client = new HttpClient())
            {
                // The URL and token are read from settings on each call, so a changed token takes
                // effect on the next request.
                var request = new HttpRequestMessage(HttpMethod.Post, Settings.Default.ikasApiUrl + "/api/v2/admin/graphql");
                request.Headers.Add("Authorization", "Bearer " + Settings.Default.accessToken);
                request.Headers.Add("User-Agent", "BusinessV4-ERP/1.0 (+https://myikas.com)");
                request.Headers.Add("Accept", "application/json");

                // JSON body
                string json = JsonConvert.SerializeObject(payload);
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                // İstek gönder
                HttpResponseMessage response = await client.SendAsync(request);
                // The body is read before the status check so that it can be printed on failure
                // and returned on success.
                string responseText = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    Console.WriteLine($"Hata ({response.StatusCode}): {responseText}");
                }





                return responseText;

            }



           


        }

        /// <summary>
        /// Lists every sales channel and keeps only those whose lowered name contains the substring
        /// daf, so the match ignores case. Each kept channel becomes an object with its id and
        /// status VISIBLE, the shape urunKaydetAsync sends as salesChannels.
        /// </summary>
        public async Task<List<object>> satiskanallariGetirAsync()
        {
           
                var request = new HttpRequestMessage(HttpMethod.Post, Settings.Default.ikasApiUrl + "/api/v2/admin/graphql");
                request.Headers.Add("Authorization", "Bearer " + Settings.Default.accessToken);

                var content = new StringContent(
                    "{\"query\":\"query ListSalesChannel { listSalesChannel { createdAt deleted id name paymentGateways { id order } priceListId stockLocations { id order } type updatedAt } }\",\"variables\":{}}",
                    System.Text.Encoding.UTF8, "application/json");

                request.Content = content;

                // Unlike the other API methods, this one sends through the inherited httpClient
                // and adds no User-Agent or Accept header of its own. EnsureSuccessStatusCode
                // throws HttpRequestException on a non-2xx status instead of returning an error
                // string.
                var response = await httpClient.SendAsync(request);
                response.EnsureSuccessStatusCode();

                var json = await response.Content.ReadAsStringAsync();
                dynamic data = JsonConvert.DeserializeObject<dynamic>(json);

                List<object> salesChannels = new List<object>();

                // A response without data.listSalesChannel raises an exception carrying the first
                // GraphQL error message. A list with no matching channel is not a failure and
                // yields an empty list.
                if (data?["data"]?["listSalesChannel"] != null)
                {
                    foreach (var item in data.data.listSalesChannel)
                    {
                        if (item.name?.ToString().ToLower().Contains("daf") == true)
                        {
                            dynamic channel = new ExpandoObject();
                            channel.id = item.id.ToString();
                            channel.status = "VISIBLE";

                            salesChannels.Add(channel);
                        }
                    }
                }
                else
                {
                    throw new Exception($"Satış kanalları alınamadı: {data.errors?[0]?.message}");
                }

            return salesChannels;
        }




        /// <summary>
        /// Searches products with the barcode as the search term, then keeps only variants whose
        /// barcodeList holds a value equal to it ignoring case. Products the search returns for any
        /// other reason are dropped. The result is indented JSON with Success, Count and Results.
        /// </summary>
        public async Task<string> urunBarkodKayitliMiKontrol(string barcode)
        {
            using (HttpClient client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Settings.Default.ikasApiUrl + "/api/v2/admin/graphql");

                request.Headers.Add("Authorization", "Bearer " + Settings.Default.accessToken);
                request.Headers.Add("User-Agent", "BusinessV4-ERP/1.0 (+https://myikas.com)");
                request.Headers.Add("Accept", "application/json");

                string query = @"
query ($search: String) {
  listProduct(search: $search) {
    data {
      id
      name
      variants {
        id
        sku
        barcodeList
      }
    }
  }
}";

                // The barcode travels as a GraphQL variable rather than being spliced into the
                // query text, so quotes in it cannot break the query.
                var variables = new { search = barcode };

                var payload = new
                {
                    query = query,
                    variables = variables
                };

                string json = JsonConvert.SerializeObject(payload);
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.SendAsync(request);
                string responseText = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    // An HTTP error status becomes Success false with the numeric code and raw
                    // body instead of an exception.
                    return JsonConvert.SerializeObject(new
                    {
                        Success = false,
                        StatusCode = (int)response.StatusCode,
                        Error = responseText
                    }, Formatting.Indented);
                }

                // A response without data, such as one carrying only GraphQL errors under a 200
                // status, leaves productList null and is reported as Success true with Count 0. So
                // a Count of 0 can also mean that the query itself failed.
                dynamic data = JsonConvert.DeserializeObject(responseText);
                dynamic productList = data?.data?.listProduct?.data;
                List<object> resultList = new List<object>();

                if (productList != null && productList.HasValues)
                {
                    foreach (var product in productList)
                    {
                        string productId = product.id.ToString();
                        string productName = product.name.ToString();


                        // A missing variants property is iterated as an empty list.
                        foreach (var variant in product.variants ?? new List<object>())
                        {
                            string variantId = variant.id.ToString();
                            string sku = variant.sku?.ToString() ?? "";

                            if (variant.barcodeList != null)
                            {
                                foreach (var bc in variant.barcodeList)
                                {
                                    string bcValue = bc?.ToString() ?? "";
                                    // One result entry is added per matching barcode, so a barcode
                                    // shared by several variants appears once for each of them.
                                    if (bcValue.Equals(barcode, StringComparison.OrdinalIgnoreCase))
                                    {
                                        resultList.Add(new
                                        {
                                            productId = productId,
                                            productName = productName,
                                            variantId = variantId,
                                            sku = sku,
                                            barcode = bcValue
                                        });
                                    }
                                }
                            }
                        }

                    }
                }

                return JsonConvert.SerializeObject(new
                {
                    Success = true,
                    Count = resultList.Count,
                    Results = resultList
                }, Formatting.Indented);


            }

        }


        /// <summary>
        /// GRAPHQL KULLANILARAK ÜRÜN GÜNCELLEME İŞLEMİ.
        /// </summary>
        public async Task<string> urunGuncelleAsync(string _productId,string _varyantId, mdl_v4Product _mdlv4Product)
        {
            // Sends only the product id, both description and shortDescription set to uzunNot, and
            // a variants list holding the single variant _varyantId with the product's sell and
            // discount prices. No other fields or variants are part of this input.
            using (HttpClient client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Settings.Default.ikasApiUrl + "/api/v2/admin/graphql");
                request.Headers.Add("Authorization", "Bearer " + Settings.Default.accessToken);
                request.Headers.Add("User-Agent", "BusinessV4-ERP/1.0 (+https://myikas.com)");
                request.Headers.Add("Accept", "application/json");

                string query = @"
mutation UpdateProduct($input: UpdateProductInput!) {
  updateProduct(input: $input) {
    id
    name
    description
    updatedAt
  }
}";

                var variables = new
                {
                    input = new
                    {
                        id = _productId,
                        description = _mdlv4Product.uzunNot,
                        shortDescription = _mdlv4Product.uzunNot, 
                        variants = new List<object>
                        {
                           new
                           {
                               // The productId and variantId pair from a
                               // urunBarkodKayitliMiKontrol result can supply _productId and
                               // _varyantId.
                               id = _varyantId,
                               prices = new List<object>
                               {
                                   new
                                   {
                                       sellPrice = _mdlv4Product.satisFiyati,
                                       discountPrice = _mdlv4Product.indirimliSatisFiyati
                                   }
                               }
                           }
                        }
                    }
                };

                var payload = new
                {
                    query = query,
                    variables = variables
                };

                string json = JsonConvert.SerializeObject(payload);
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.SendAsync(request);
                string responseText = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    return JsonConvert.SerializeObject(new
                    {
                        Success = false,
                        StatusCode = (int)response.StatusCode,
                        Error = responseText
                    }, Newtonsoft.Json.Formatting.Indented);
                }

                // The parsed response is nested under Result, so GraphQL errors returned with a
                // 2xx status appear inside Result rather than as Success false.
                return JsonConvert.SerializeObject(new
                {
                    Success = true,
                    Result = JsonConvert.DeserializeObject(responseText)
                }, Newtonsoft.Json.Formatting.Indented);

            }

        }

        /// <summary>
        /// Sets the stock of one variant at one stock location through saveVariantStocks, passing
        /// stockCount as given.
        /// </summary>
        public async Task<string> urunEnvanterGuncelleAsync(string productId, string variantId, string stockLocationId, int stockCount)
        {
            using (HttpClient client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Settings.Default.ikasApiUrl + "/api/v2/admin/graphql");
                request.Headers.Add("Authorization", "Bearer " + Settings.Default.accessToken);
                request.Headers.Add("User-Agent", "BusinessV4-ERP/1.0 (+https://myikas.com)");
                request.Headers.Add("Accept", "application/json");

                // GraphQL Mutation query
                string query = @"
mutation SaveVariantStocks($input: SaveVariantStocksInput!) {
  saveVariantStocks(input: $input) {
    errors {
      errorCode
      inputArrayIndex
      inputData {
        productId
        variantId
      }
    }
  }
}";

                // Input nesnesi
                List<object> stockInputs = new List<object>
                {
                    new
                    {
						// The list holds a single entry, so any inputArrayIndex in the returned
						// errors is 0.
						deleted= false,
						productId = productId,
						variantId = variantId,
						stockLocationId = stockLocationId,
						stockCount = stockCount
                    }
                };

                var variables = new
                {
                    input = new
                    {
                        stockInputs = stockInputs
                    }
                };

                var payload = new
                {
                    query = query,
                    variables = variables
                };

                string json = JsonConvert.SerializeObject(payload);
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                // İstek gönder
                HttpResponseMessage response = await client.SendAsync(request);
                string responseText = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    return JsonConvert.SerializeObject(new
                    {
                        Success = false,
                        StatusCode = (int)response.StatusCode,
                        Error = responseText
                    }, Newtonsoft.Json.Formatting.Indented);
                }
                else
                {
                    // The mutation reports per-entry failures in its errors field, so Success true
                    // only means the HTTP call succeeded; a non-empty errors list inside Result
                    // still marks a rejected stock entry.
                    return JsonConvert.SerializeObject(new
                    {
                        Success = true,
                        Result = JsonConvert.DeserializeObject(responseText)
                    }, Newtonsoft.Json.Formatting.Indented);

                }

                
            }
        }


        /// <summary>
        /// Fetches every stock location with its address. The id of an entry can supply
        /// stockLocationId for urunEnvanterGuncelleAsync.
        /// </summary>
        public async Task<string> stokLokasyonlariniGetirAsync()
        {
            using (HttpClient client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Settings.Default.ikasApiUrl + "/api/v2/admin/graphql");
                request.Headers.Add("Authorization", "Bearer " + Settings.Default.accessToken);
                request.Headers.Add("User-Agent", "BusinessV4-ERP/1.0 (+https://myikas.com)");
                request.Headers.Add("Accept", "application/json");

                // GraphQL sorgusu
                string query = @"
{
  listStockLocation {
    address {
      address
      city { code id name }
      country { code id name }
      district { code id name }
      phone
      postalCode
      state { code id name }
    }
    createdAt
    deleted
    id
    name
    type
    updatedAt
  }
}";

                // The query takes no variables, so the payload holds only the query text.
                var payload = new
                {
                    query = query
                };

                string json = JsonConvert.SerializeObject(payload);
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.SendAsync(request);
                string responseText = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    return JsonConvert.SerializeObject(new
                    {
                        Success = false,
                        StatusCode = (int)response.StatusCode,
                        Error = responseText
                    }, Newtonsoft.Json.Formatting.Indented);
                }

                return JsonConvert.SerializeObject(new
                {
                    Success = true,
                    Result = JsonConvert.DeserializeObject(responseText)
                }, Newtonsoft.Json.Formatting.Indented);
            }
        }
    }
}
