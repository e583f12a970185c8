using System;
using System.Collections.Generic;

namespace ikas_entegrasyon.models
{
    public class mdl_v4Product
    {
        public Guid urunId { get; set; }
        public string urunKodu { get; set; }
        public string urunAciklama { get; set; }
        public string marka { get; set; }
        public string urunGrubu { get; set; }
        public string uzunNot { get; set; }
        public string uzunNotHtml { get; set; }
        public decimal satisFiyati { get; set; }
        public decimal indirimliSatisFiyati { get; set; }
        public string urunTipi { get; set; }
        public List<varyant> varyantlar { get; set; }
    }
}
