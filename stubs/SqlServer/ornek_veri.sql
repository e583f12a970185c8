-- Sample ERP rows for the SQL Server stand-in (three products, the first with three variants).
INSERT INTO kct_ikas_urunler VALUES
('6f1c2a10-0000-4000-8000-000000000001', 'TS-001', 'Pamuklu Tişört', 'Daf', 'Giyim', 'Yüzde yüz pamuk tişört.', '<p>Yüzde yüz pamuk tişört.</p>', 299.90, 249.90, 'PHYSICAL', 'a1c2a10b-0000-4000-8000-000000000011', 'BYZ', 'Beyaz', 'S', 12, '8690000000011'),
('6f1c2a10-0000-4000-8000-000000000001', 'TS-001', 'Pamuklu Tişört', 'Daf', 'Giyim', 'Yüzde yüz pamuk tişört.', '<p>Yüzde yüz pamuk tişört.</p>', 299.90, 249.90, 'PHYSICAL', 'a1c2a10b-0000-4000-8000-000000000012', 'BYZ', 'Beyaz', 'M', 8, '8690000000012'),
('6f1c2a10-0000-4000-8000-000000000001', 'TS-001', 'Pamuklu Tişört', 'Daf', 'Giyim', 'Yüzde yüz pamuk tişört.', '<p>Yüzde yüz pamuk tişört.</p>', 299.90, 249.90, 'PHYSICAL', 'a1c2a10b-0000-4000-8000-000000000013', 'SYH', 'Siyah', 'L', 5, '8690000000013'),
('6f1c2a10-0000-4000-8000-000000000002', 'KP-002', 'Kapüşonlu Sweatshirt', 'Daf', 'Giyim', 'Şardonlu kumaş.', '<p>Şardonlu kumaş.</p>', 649.00, 599.00, 'PHYSICAL', 'a1c2a10b-0000-4000-8000-000000000021', 'LCV', 'Lacivert', 'M', 20, '8690000000021'),
('6f1c2a10-0000-4000-8000-000000000003', 'CN-003', 'Kanvas Çanta', 'Daf', 'Aksesuar', 'Günlük kullanım için çanta.', '<p>Günlük kullanım için çanta.</p>', 199.50, 199.50, 'PHYSICAL', 'a1c2a10b-0000-4000-8000-000000000031', 'BEJ', 'Bej', 'STD', 3, '8690000000031')
GO
