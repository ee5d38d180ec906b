INSERT INTO "Fankars" ("Id", "Name") VALUES (1, 'Shahrukh Khan'), (2, 'Tom Hanks') ON CONFLICT DO NOTHING;
INSERT INTO "Products" ("Id", "Name", "Price", "Quantity", "CategoryId", "ActorId") VALUES
    (13, 'Dilwale Dulhania', 9.99, 100000, 1, 1), (14, 'Cast Away', 7.50, 100000, 2, 2), (15, 'Kuch Kuch Hota Hai', 8.00, 100000, 4, 1)
    ON CONFLICT DO NOTHING;
