CREATE TABLE "Users" ("Id" serial PRIMARY KEY, "Fname" text, "Email" text, "Password" text);
CREATE TABLE "Categories" ("Id" serial PRIMARY KEY, "Name" text);
CREATE TABLE "Fankars" ("Id" serial PRIMARY KEY, "Name" text, "MovieId" int);
CREATE TABLE "Products" ("Id" serial PRIMARY KEY, "Name" text, "Price" numeric(18, 2) NOT NULL, "Quantity" int NOT NULL,
    "CategoryId" int REFERENCES "Categories", "ActorId" int REFERENCES "Fankars");
INSERT INTO "Categories" ("Name") VALUES ('Bollywood'), ('Hollywood'), ('Lollywood'), ('Romantic'), ('Horror'), ('Love Stories');
