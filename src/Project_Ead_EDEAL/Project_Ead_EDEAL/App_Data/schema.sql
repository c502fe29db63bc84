-- EDeal's database (PostgreSQL); the store model in EDealModel.ssdl maps these tables.
CREATE TABLE "Items" (
    "Id" serial PRIMARY KEY,
    "Name" text,
    "Title" text,
    "CellNo" text,
    "Description" text,
    "Price" float8,
    "Category" text,
    "Company" text,
    "Image" text,
    "City" text
);
CREATE TABLE "Comments" (
    "Id" serial PRIMARY KEY,
    "Ad_Id" int4 REFERENCES "Items" ON DELETE CASCADE,
    "UserName" text,
    "CommentText" text,
    "Image" text
);
CREATE TABLE "SuperUsers" (
    "Id" serial PRIMARY KEY,
    "Name" text,
    "Email" text UNIQUE,
    "Password" text,
    "Status" text
);
CREATE TABLE "Admins" (
    "Id" serial PRIMARY KEY,
    "Name" text,
    "Email" text,
    "Password" text
);
