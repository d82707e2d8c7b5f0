-- Stand-in for the ASP.NET membership and roles store (the real one needs SQL Server): the users
-- table read by stubs/UsersMembershipProvider.cs and stubs/UsersRoleProvider.cs, the seeded
-- accounts, and the seeded customers' addresses. Passwords are kept as SHA-256 hex.
CREATE TABLE Users (
    UserID uuid PRIMARY KEY,
    UserName varchar(50) NOT NULL UNIQUE,
    PasswordHash char(64) NOT NULL,
    Email varchar(100) NOT NULL DEFAULT '',
    RoleName varchar(50)
);

INSERT INTO Users (UserID, UserName, PasswordHash, Email, RoleName) VALUES
('00000000-0000-0000-0000-000000000001', 'admin', encode(sha256(convert_to('admin#2026', 'UTF8')), 'hex'), 'admin@factorysales.example', 'administrator'),
('00000000-0000-0000-0000-000000000002', 'customer1', encode(sha256(convert_to('customer1#2026', 'UTF8')), 'hex'), 'customer1@factorysales.example', NULL),
('00000000-0000-0000-0000-000000000003', 'customer2', encode(sha256(convert_to('customer2#2026', 'UTF8')), 'hex'), 'customer2@factorysales.example', NULL);

INSERT INTO CustomersAddresses (CustomerUserID, FullName, Address, City, PostalCode, Phone) VALUES
('00000000-0000-0000-0000-000000000002', 'Γεώργιος Παπαδόπουλος', 'Εγνατίας 10', 'Θεσσαλονίκη', '54625', '2310000001'),
('00000000-0000-0000-0000-000000000003', 'Μαρία Νικολάου', 'Πανεπιστημίου 20', 'Αθήνα', '10679', '2100000002');
