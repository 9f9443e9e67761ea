/* Stand-in for the accounting program SAGA: the company database, with just the tables BaseLine reads (the company's
   data, its clients, warehouses and articles) and writes (output invoices, their lines and payments), and a few sample
   rows. An invoice line takes its quantity out of the article's stock, as SAGA does. create_firma.sh creates it. */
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
CREATE TABLE gestiuni (cod VARCHAR(20) NOT NULL PRIMARY KEY, denumire VARCHAR(50) NOT NULL);
CREATE TABLE articole (
  cod VARCHAR(20) NOT NULL,
  gestiune VARCHAR(20) NOT NULL REFERENCES gestiuni (cod),
  denumire VARCHAR(100) NOT NULL,
  um VARCHAR(10) DEFAULT 'BUC' NOT NULL,
  tva INTEGER DEFAULT 19 NOT NULL,
  pret_vanz NUMERIC(15,4) DEFAULT 0 NOT NULL,
  pret_v_tva NUMERIC(15,2) DEFAULT 0 NOT NULL,
  tip VARCHAR(10) DEFAULT '' NOT NULL,
  den_tip VARCHAR(50) DEFAULT '' NOT NULL,
  cont VARCHAR(20) DEFAULT '' NOT NULL,
  cod_bare BIGINT DEFAULT 0 NOT NULL,
  stoc NUMERIC(15,3) DEFAULT 0 NOT NULL,
  PRIMARY KEY (cod, gestiune)
);
CREATE TABLE iesiri (
  id INTEGER NOT NULL PRIMARY KEY,
  serie VARCHAR(10) DEFAULT '' NOT NULL,
  nr INTEGER NOT NULL,
  data DATE NOT NULL,
  scadent DATE NOT NULL,
  tip VARCHAR(2) DEFAULT '' NOT NULL,
  cod_client VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_client VARCHAR(100) DEFAULT '' NOT NULL,
  analitic VARCHAR(20) DEFAULT '' NOT NULL,
  valoare NUMERIC(15,2) NOT NULL,
  tva NUMERIC(15,2) NOT NULL,
  total NUMERIC(15,2) NOT NULL,
  nr_bonuri INTEGER DEFAULT 0 NOT NULL,
  UNIQUE (serie, nr)
);
CREATE TABLE iesiri_detalii (
  id_iesire INTEGER NOT NULL REFERENCES iesiri (id),
  gestiune VARCHAR(20) DEFAULT '' NOT NULL,
  den_gest VARCHAR(50) DEFAULT '' NOT NULL,
  cod_articol VARCHAR(20) DEFAULT '' NOT NULL,
  denumire VARCHAR(100) NOT NULL,
  tip VARCHAR(50) DEFAULT '' NOT NULL,
  um VARCHAR(10) DEFAULT '' NOT NULL,
  tva INTEGER NOT NULL,
  cantitate NUMERIC(15,3) NOT NULL,
  pret NUMERIC(15,4) NOT NULL,
  valoare NUMERIC(15,2) NOT NULL,
  val_tva NUMERIC(15,2) NOT NULL,
  total NUMERIC(15,2) NOT NULL,
  cont_ven VARCHAR(20) DEFAULT '' NOT NULL,
  cont_che VARCHAR(20) DEFAULT '' NOT NULL,
  text_supl VARCHAR(200) DEFAULT '' NOT NULL
);
CREATE TABLE incasari (
  id_iesire INTEGER NOT NULL REFERENCES iesiri (id),
  data DATE NOT NULL,
  mod_plata VARCHAR(50) NOT NULL,
  valoare NUMERIC(15,2) NOT NULL
);
SET TERM ^ ;
CREATE TRIGGER iesiri_detalii_stoc FOR iesiri_detalii AFTER INSERT AS
BEGIN
  UPDATE articole SET stoc=stoc-NEW.cantitate WHERE cod=NEW.cod_articol AND gestiune=NEW.gestiune;
END^
SET TERM ; ^
INSERT INTO firma (denumire, cod_fiscal, reg_com, cap_soc, adresa, banca, iban, platitor_tva, saga_ps, tip_evaluare)
  VALUES ('Magazinul Exemplu SRL', 'RO18547290', 'J40/1234/2010', '200 RON', 'Str. Exemplu 1, Bucuresti', 'Banca Exemplu', 'RO49AAAA1B31007593840000', 1, 0, 0);
INSERT INTO clienti (cod, denumire, cod_fiscal, analitic) VALUES ('00001', 'Client persoana fizica', '', '4111.00001');
INSERT INTO clienti (cod, denumire, cod_fiscal, analitic) VALUES ('00002', 'Client Card', '', '4111.00002');
INSERT INTO clienti (cod, denumire, cod_fiscal, analitic) VALUES ('00003', 'Firma Client SRL', 'RO18547290', '4111.00003');
INSERT INTO gestiuni (cod, denumire) VALUES ('0001', 'Magazin');
INSERT INTO articole (cod, gestiune, denumire, um, tva, pret_vanz, pret_v_tva, tip, den_tip, cont, cod_bare, stoc) VALUES ('00001', '0001', 'Paine alba', 'BUC', 9, 4.5872, 5, '01', 'Marfuri', '707', 5940000000011, 100);
INSERT INTO articole (cod, gestiune, denumire, um, tva, pret_vanz, pret_v_tva, tip, den_tip, cont, cod_bare, stoc) VALUES ('00002', '0001', 'Apa minerala 2L', 'BUC', 19, 5.0420, 6, '01', 'Marfuri', '707', 5940000000028, 50);
COMMIT;
