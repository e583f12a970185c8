-- ikas'a gönderilecek ürünler: varyant başına bir satır. SQL Server'da da SQLite'ta da çalışır.
CREATE TABLE kct_ikas_urunler (
    urunId uniqueidentifier NOT NULL,
    urunKodu nvarchar(50) NOT NULL,
    urunAciklama nvarchar(250) NULL,
    marka nvarchar(100) NULL,
    urunGrubu nvarchar(100) NULL,
    uzunNot nvarchar(4000) NULL,
    uzunNotHtml nvarchar(4000) NULL,
    satisFiyati decimal(18, 2) NOT NULL,
    indirimliSatisFiyati decimal(18, 2) NOT NULL,
    urunTipi nvarchar(50) NULL,
    varyantId uniqueidentifier NOT NULL PRIMARY KEY,
    renkKodu nvarchar(50) NULL,
    renkAciklama nvarchar(100) NULL,
    bedenKodu nvarchar(50) NULL,
    envanter int NOT NULL,
    barkod nvarchar(50) NULL
)
GO
CREATE VIEW vwkct_ikas_urunler AS
SELECT urunId, urunKodu, urunAciklama, marka, urunGrubu, uzunNot, uzunNotHtml, satisFiyati,
       indirimliSatisFiyati, urunTipi, varyantId, renkKodu, renkAciklama, bedenKodu, envanter, barkod
FROM kct_ikas_urunler
GO
