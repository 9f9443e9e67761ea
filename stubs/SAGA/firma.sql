/* Stand-in for the accounting program SAGA: the company database, with just the tables BaseLine reads
   (the company's data and its clients) and a few sample rows. create_firma.sh creates it. */
CREATE TABLE firma (
  denumire VARCHAR(100) NOT NULL,
  cod_fiscal VARCHAR(20) NOT NULL,
  reg_com VARCHAR(30) DEFAULT '' NOT NULL,
  cap_soc VARCHAR(30) DEFAULT '' NOT NULL,
  adresa VARCHAR(200) DEFAULT '' NOT NULL,
  banca VARCHAR(50) DEFAULT '' NOT NULL,
  iban VARCHAR(40) DEFAULT '' NOT NULL,
  platitor_tva SMALLINT DEFAULT 1 NOT NULL,
  saga_ps SMALLINT DEFAULT 0 NOT NULL,
  tip_evaluare SMALLINT DEFAULT 0 NOT NULL
);
CREATE TABLE clienti (
  cod VARCHAR(20) NOT NULL PRIMARY KEY,
  denumire VARCHAR(100) NOT NULL,
  cod_fiscal VARCHAR(20) DEFAULT '' NOT NULL,
  analitic VARCHAR(20) DEFAULT '' NOT NULL
);
INSERT INTO firma (denumire, cod_fiscal, reg_com, cap_soc, adresa, banca, iban, platitor_tva, saga_ps, tip_evaluare)
  VALUES ('Magazinul Exemplu SRL', 'RO18547290', 'J40/1234/2010', '200 RON', 'Str. Exemplu 1, Bucuresti', 'Banca Exemplu', 'RO49AAAA1B31007593840000', 1, 0, 0);
INSERT INTO clienti (cod, denumire, cod_fiscal, analitic) VALUES ('00001', 'Client persoana fizica', '', '4111.00001');
INSERT INTO clienti (cod, denumire, cod_fiscal, analitic) VALUES ('00002', 'Client Card', '', '4111.00002');
INSERT INTO clienti (cod, denumire, cod_fiscal, analitic) VALUES ('00003', 'Firma Client SRL', 'RO18547290', '4111.00003');
COMMIT;
