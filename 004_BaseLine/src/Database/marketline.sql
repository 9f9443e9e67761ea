/* The product's database: the tables and columns the code's SQL and datasets use, the trigger and the events
   the code names, and the administrator a new installation logs in with. Run by globalShare.UpdateDatabaseIfNeeded. */

CREATE TABLE ospatari (
  cod INTEGER NOT NULL PRIMARY KEY,
  nume VARCHAR(50) DEFAULT '' NOT NULL,
  username VARCHAR(30) NOT NULL,
  parola VARCHAR(30) DEFAULT '' NOT NULL,
  tip VARCHAR(20) DEFAULT 'User' NOT NULL,
  genereaza_factura SMALLINT DEFAULT 0 NOT NULL
);
CREATE TABLE ospatari_drepturi (cod_ospatar INTEGER NOT NULL, drept VARCHAR(50) NOT NULL, PRIMARY KEY (cod_ospatar, drept));
CREATE TABLE ospatari_gestiuni (cod_ospatar INTEGER NOT NULL, cod_gestiune VARCHAR(20) NOT NULL);
CREATE TABLE ospatari_grupe (cod_ospatar INTEGER NOT NULL, cod_grupa VARCHAR(20) NOT NULL);

CREATE TABLE gestiuni_setari (
  cod_gestiune VARCHAR(20) NOT NULL PRIMARY KEY,
  denumire_gestiune VARCHAR(50) DEFAULT '' NOT NULL,
  imprimanta VARCHAR(100) DEFAULT '' NOT NULL,
  categorie VARCHAR(50) DEFAULT '' NOT NULL
);
CREATE TABLE gestiuni_gv (cod_gestiune VARCHAR(20) NOT NULL PRIMARY KEY, denumire_gestiune VARCHAR(50) DEFAULT '' NOT NULL);

CREATE TABLE articole_grupe (
  cod VARCHAR(20) NOT NULL PRIMARY KEY,
  denumire VARCHAR(50) DEFAULT '' NOT NULL,
  buttoncolor VARCHAR(30),
  bordercolor VARCHAR(30),
  forecolor VARCHAR(30),
  imagine BLOB SUB_TYPE 0,
  prioritate INTEGER DEFAULT 0 NOT NULL,
  cod_gestiune VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_gestiune VARCHAR(50) DEFAULT '' NOT NULL
);
CREATE TABLE articole (
  cod VARCHAR(20) NOT NULL,
  cod_gestiune VARCHAR(20) DEFAULT '' NOT NULL,
  denumire VARCHAR(100) DEFAULT '' NOT NULL,
  denumire_gestiune VARCHAR(50) DEFAULT '' NOT NULL,
  um VARCHAR(10) DEFAULT '' NOT NULL,
  tva INTEGER DEFAULT 0 NOT NULL,
  pret NUMERIC(15,4) DEFAULT 0 NOT NULL,
  pret_tva NUMERIC(15,2) DEFAULT 0 NOT NULL,
  tip VARCHAR(10) DEFAULT '' NOT NULL,
  den_tip VARCHAR(50) DEFAULT '' NOT NULL,
  cont_ven VARCHAR(20) DEFAULT '' NOT NULL,
  cont_che VARCHAR(20) DEFAULT '' NOT NULL,
  stoc NUMERIC(15,3) DEFAULT 0 NOT NULL,
  stoc_tmp NUMERIC(15,3) DEFAULT 0 NOT NULL,
  data_last TIMESTAMP,
  cod_grupa VARCHAR(20) DEFAULT '' NOT NULL,
  cod_bare BIGINT DEFAULT 0 NOT NULL,
  cod_plu INTEGER DEFAULT 0 NOT NULL,
  cod_sgr VARCHAR(20) DEFAULT '' NOT NULL,
  aprovizionabil SMALLINT DEFAULT 0 NOT NULL,
  produs SMALLINT DEFAULT 0 NOT NULL,
  nestocat SMALLINT DEFAULT 0 NOT NULL,
  consumabil SMALLINT DEFAULT 0 NOT NULL,
  brut SMALLINT DEFAULT 0 NOT NULL,
  categorie VARCHAR(50) DEFAULT '' NOT NULL,
  prioritate INTEGER DEFAULT 0 NOT NULL,
  PRIMARY KEY (cod, cod_gestiune)
);
CREATE TABLE articole_setari (cod_articol VARCHAR(20) NOT NULL PRIMARY KEY, imagine BLOB SUB_TYPE 0);

CREATE TABLE judete (cod VARCHAR(2) NOT NULL PRIMARY KEY, denumire VARCHAR(30) NOT NULL);
CREATE TABLE clienti (
  cod VARCHAR(20) NOT NULL PRIMARY KEY,
  denumire VARCHAR(100) DEFAULT '' NOT NULL,
  cod_fiscal VARCHAR(20) DEFAULT '' NOT NULL,
  reg_com VARCHAR(30) DEFAULT '' NOT NULL,
  analitic VARCHAR(20) DEFAULT '' NOT NULL,
  zs INTEGER DEFAULT 0 NOT NULL,
  discount NUMERIC(15,2) DEFAULT 0 NOT NULL,
  adresa VARCHAR(100) DEFAULT '' NOT NULL,
  judet VARCHAR(30) DEFAULT '' NOT NULL,
  banca VARCHAR(50) DEFAULT '' NOT NULL,
  cont_banca VARCHAR(40) DEFAULT '' NOT NULL,
  filiala VARCHAR(50) DEFAULT '' NOT NULL,
  delegat VARCHAR(50) DEFAULT '' NOT NULL,
  bi_serie VARCHAR(10) DEFAULT '' NOT NULL,
  bi_numar VARCHAR(20) DEFAULT '' NOT NULL,
  bi_pol VARCHAR(30) DEFAULT '' NOT NULL,
  masina VARCHAR(30) DEFAULT '' NOT NULL,
  inf_supl VARCHAR(200) DEFAULT '' NOT NULL,
  cod_agent VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_agent VARCHAR(50) DEFAULT '' NOT NULL,
  tip_tert VARCHAR(10) DEFAULT '' NOT NULL,
  tara VARCHAR(30) DEFAULT '' NOT NULL,
  telefon VARCHAR(30) DEFAULT '' NOT NULL,
  email VARCHAR(50) DEFAULT '' NOT NULL,
  is_tva SMALLINT DEFAULT 0 NOT NULL,
  blocat SMALLINT DEFAULT 0 NOT NULL,
  data_v_tva DATE,
  cb_card BIGINT,
  grupa VARCHAR(20) DEFAULT '' NOT NULL
);

CREATE TABLE comenzi (
  id INTEGER NOT NULL PRIMARY KEY,
  nr_comanda INTEGER NOT NULL,
  nr_factura VARCHAR(20) DEFAULT '' NOT NULL,
  tip_doc VARCHAR(10),
  data_comanda TIMESTAMP NOT NULL,
  data_factura TIMESTAMP,
  valoare NUMERIC(15,2) DEFAULT 0 NOT NULL,
  valoare_tva NUMERIC(15,2) DEFAULT 0 NOT NULL,
  total NUMERIC(15,2) DEFAULT 0 NOT NULL,
  stare_comanda VARCHAR(30) DEFAULT 'D' NOT NULL,
  cod_ospatar INTEGER NOT NULL,
  cod_masa INTEGER DEFAULT -1 NOT NULL,
  cod_client VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_client VARCHAR(100) DEFAULT '' NOT NULL,
  cont_client VARCHAR(20) DEFAULT '' NOT NULL,
  b_tiparit SMALLINT DEFAULT 0,
  cod_locatie INTEGER DEFAULT -1 NOT NULL,
  denumire_locatie VARCHAR(50) DEFAULT '' NOT NULL,
  cod_agent VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_agent VARCHAR(50) DEFAULT '' NOT NULL,
  preluata SMALLINT DEFAULT 0 NOT NULL,
  data_preluare TIMESTAMP,
  adresa VARCHAR(100) DEFAULT '' NOT NULL,
  tvai SMALLINT DEFAULT 0 NOT NULL,
  id_rezervare INTEGER
);
CREATE TABLE comenzi_detalii (
  id INTEGER NOT NULL PRIMARY KEY,
  id_comanda INTEGER NOT NULL,
  cod_gestiune VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_gestiune VARCHAR(50) DEFAULT '' NOT NULL,
  cod_articol VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_articol VARCHAR(100) DEFAULT '' NOT NULL,
  denumire_tip VARCHAR(50) DEFAULT '' NOT NULL,
  um VARCHAR(10) DEFAULT '' NOT NULL,
  tva INTEGER DEFAULT 0 NOT NULL,
  cantitate NUMERIC(15,3) DEFAULT 0 NOT NULL,
  pret NUMERIC(15,4) DEFAULT 0 NOT NULL,
  pret_tva NUMERIC(15,2) DEFAULT 0 NOT NULL,
  valoare NUMERIC(15,2) DEFAULT 0 NOT NULL,
  valoare_tva NUMERIC(15,2) DEFAULT 0 NOT NULL,
  total NUMERIC(15,2) DEFAULT 0 NOT NULL,
  cont_ven VARCHAR(20) DEFAULT '' NOT NULL,
  cont_che VARCHAR(20) DEFAULT '' NOT NULL,
  data_adaugare TIMESTAMP,
  comandat SMALLINT DEFAULT 0 NOT NULL,
  data_comanda TIMESTAMP,
  preparat SMALLINT DEFAULT 0 NOT NULL,
  data_preparat TIMESTAMP,
  servit SMALLINT DEFAULT 0 NOT NULL,
  data_servire TIMESTAMP,
  anulat SMALLINT DEFAULT 0 NOT NULL,
  data_anulare TIMESTAMP,
  specificatii VARCHAR(200) DEFAULT '' NOT NULL,
  n_tiparit SMALLINT DEFAULT 0 NOT NULL,
  b_tiparit SMALLINT DEFAULT 0 NOT NULL,
  categorie VARCHAR(50) DEFAULT '' NOT NULL,
  id_leg INTEGER DEFAULT -1 NOT NULL,
  id_sgr INTEGER DEFAULT -1 NOT NULL,
  id_comanda_avans INTEGER DEFAULT -1 NOT NULL
);
CREATE TABLE comenzi_incasari (
  id INTEGER NOT NULL PRIMARY KEY,
  id_comanda INTEGER NOT NULL,
  data TIMESTAMP NOT NULL,
  cod_ospatar INTEGER,
  cod_masa INTEGER,
  mod_plata VARCHAR(50) NOT NULL,
  valoare NUMERIC(15,2) DEFAULT 0 NOT NULL,
  explicatie VARCHAR(200) DEFAULT '' NOT NULL,
  incasat NUMERIC(15,2) DEFAULT 0 NOT NULL
);

CREATE TABLE camere_rezervari (
  id INTEGER NOT NULL PRIMARY KEY,
  id_grup INTEGER,
  cod_camera VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_camera VARCHAR(50) DEFAULT '' NOT NULL,
  cod_ospatar INTEGER,
  data_rezervare TIMESTAMP,
  data_sosire TIMESTAMP,
  data_plecare TIMESTAMP,
  cod_client VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_client VARCHAR(100) DEFAULT '' NOT NULL,
  cont_client VARCHAR(20) DEFAULT '' NOT NULL,
  valoare NUMERIC(15,2) DEFAULT 0 NOT NULL,
  valoare_tva NUMERIC(15,2) DEFAULT 0 NOT NULL,
  total NUMERIC(15,2) DEFAULT 0 NOT NULL,
  inf_supl VARCHAR(200) DEFAULT '' NOT NULL,
  anulat SMALLINT DEFAULT 0 NOT NULL,
  data_anulat TIMESTAMP,
  checked_in SMALLINT DEFAULT 0 NOT NULL,
  checked_out SMALLINT DEFAULT 0 NOT NULL,
  b_tiparit SMALLINT DEFAULT 0 NOT NULL,
  nr_factura VARCHAR(20) DEFAULT '' NOT NULL
);
CREATE TABLE camere_rezervari_detalii (
  id INTEGER NOT NULL PRIMARY KEY,
  id_rezervare INTEGER NOT NULL,
  tip VARCHAR(1) DEFAULT '' NOT NULL,
  cod_gestiune VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_gestiune VARCHAR(50) DEFAULT '' NOT NULL,
  cod_articol VARCHAR(20) DEFAULT '' NOT NULL,
  denumire_articol VARCHAR(100) DEFAULT '' NOT NULL,
  denumire_tip VARCHAR(50) DEFAULT '' NOT NULL,
  um VARCHAR(10) DEFAULT '' NOT NULL,
  tva INTEGER DEFAULT 0 NOT NULL,
  cantitate NUMERIC(15,3) DEFAULT 0 NOT NULL,
  pret_unitar NUMERIC(15,4) DEFAULT 0 NOT NULL,
  valoare NUMERIC(15,2) DEFAULT 0 NOT NULL,
  valoare_tva NUMERIC(15,2) DEFAULT 0 NOT NULL,
  total NUMERIC(15,2) DEFAULT 0 NOT NULL,
  cont_ven VARCHAR(20) DEFAULT '' NOT NULL,
  text_supl VARCHAR(200) DEFAULT '' NOT NULL
);
CREATE TABLE rezervari_incasari (
  id INTEGER NOT NULL PRIMARY KEY,
  id_rezervare INTEGER NOT NULL,
  data TIMESTAMP NOT NULL,
  mod_plata VARCHAR(50) NOT NULL,
  valoare NUMERIC(15,2) DEFAULT 0 NOT NULL
);

SET TERM ^ ;
CREATE TRIGGER comenzi_updated FOR comenzi ACTIVE AFTER UPDATE AS
BEGIN
  POST_EVENT 'refresh_bon_' || NEW.id;
END^
CREATE TRIGGER articole_updated FOR articole ACTIVE AFTER INSERT OR UPDATE OR DELETE AS
BEGIN
  POST_EVENT 'reload_articole';
END^
SET TERM ; ^

INSERT INTO ospatari (cod, nume, username, parola, tip, genereaza_factura) VALUES (1, 'Administrator', 'admin', 'admin', 'Administrator', 1);
