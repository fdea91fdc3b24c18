-- Local database of the register (database `betontankstelle`), every table and column that
-- the table classes in src/LocalDatabase, the Kasse, the admin forms and the Wechselmanager
-- read and write locally. Loaded by scripts/db.sh; each statement can run again.
-- GUID keys are the 16 bytes of Guid.ToByteArray(). Text and number columns allow NULL and
-- default to an empty value, as the table classes both bind null and read with fallbacks.

CREATE TABLE IF NOT EXISTS `articles` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `plu` VARCHAR(255) DEFAULT '',
  `name` VARCHAR(255) DEFAULT '',
  `unit` VARCHAR(64) DEFAULT '',
  `unit_decimals` TINYINT UNSIGNED DEFAULT 0,
  `beton_guid` BINARY(16) NULL,
  `extended_beton_guid` BINARY(16) NULL,
  `category_guid` BINARY(16) NULL,
  `price` DECIMAL(15,4) DEFAULT 0,
  `tax` DECIMAL(15,4) DEFAULT 0,
  `image` LONGBLOB NULL,
  `discountable` TINYINT UNSIGNED DEFAULT 0,
  `verkauf_terminal` TINYINT UNSIGNED DEFAULT 0,
  `verkauf_kasse` TINYINT UNSIGNED DEFAULT 0,
  `verkauf_online` TINYINT UNSIGNED DEFAULT 0,
  `artikelnummer` VARCHAR(255) DEFAULT '',
  `ean` VARCHAR(255) DEFAULT '',
  `sorting` VARCHAR(255) DEFAULT '',
  `quantity_code` INT UNSIGNED DEFAULT 0,
  `forecolor` INT NULL,
  `backcolor` INT NULL,
  `warehouse` DECIMAL(15,4) DEFAULT 0,
  `in_use` TINYINT UNSIGNED DEFAULT 1
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `backups` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `type` VARCHAR(32) DEFAULT '',
  `name` VARCHAR(255) DEFAULT '',
  `filename` VARCHAR(1024) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `beton` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `weight` INT UNSIGNED DEFAULT 0,
  `mixtime` INT UNSIGNED DEFAULT 0,
  `component_count` TINYINT UNSIGNED DEFAULT 0,
  `component1` INT UNSIGNED DEFAULT 0,
  `component2` INT UNSIGNED DEFAULT 0,
  `component3` INT UNSIGNED DEFAULT 0,
  `component4` INT UNSIGNED DEFAULT 0,
  `component5` INT UNSIGNED DEFAULT 0,
  `component6` INT UNSIGNED DEFAULT 0,
  `component7` INT UNSIGNED DEFAULT 0,
  `component8` INT UNSIGNED DEFAULT 0,
  `component9` INT UNSIGNED DEFAULT 0,
  `component10` INT UNSIGNED DEFAULT 0,
  `component1_name` VARCHAR(255) DEFAULT '',
  `component2_name` VARCHAR(255) DEFAULT '',
  `component3_name` VARCHAR(255) DEFAULT '',
  `component4_name` VARCHAR(255) DEFAULT '',
  `component5_name` VARCHAR(255) DEFAULT '',
  `component6_name` VARCHAR(255) DEFAULT '',
  `component7_name` VARCHAR(255) DEFAULT '',
  `component8_name` VARCHAR(255) DEFAULT '',
  `component9_name` VARCHAR(255) DEFAULT '',
  `component10_name` VARCHAR(255) DEFAULT '',
  `component1_label` VARCHAR(255) DEFAULT '',
  `component2_label` VARCHAR(255) DEFAULT '',
  `component3_label` VARCHAR(255) DEFAULT '',
  `component4_label` VARCHAR(255) DEFAULT '',
  `component5_label` VARCHAR(255) DEFAULT '',
  `component6_label` VARCHAR(255) DEFAULT '',
  `component7_label` VARCHAR(255) DEFAULT '',
  `component8_label` VARCHAR(255) DEFAULT '',
  `component9_label` VARCHAR(255) DEFAULT '',
  `component10_label` VARCHAR(255) DEFAULT '',
  `component1_order` TINYINT UNSIGNED DEFAULT 0,
  `component2_order` TINYINT UNSIGNED DEFAULT 0,
  `component3_order` TINYINT UNSIGNED DEFAULT 0,
  `component4_order` TINYINT UNSIGNED DEFAULT 0,
  `component5_order` TINYINT UNSIGNED DEFAULT 0,
  `component6_order` TINYINT UNSIGNED DEFAULT 0,
  `component7_order` TINYINT UNSIGNED DEFAULT 0,
  `component8_order` TINYINT UNSIGNED DEFAULT 0,
  `component9_order` TINYINT UNSIGNED DEFAULT 0,
  `component10_order` TINYINT UNSIGNED DEFAULT 0,
  `compressive_strength_class` VARCHAR(255) DEFAULT '',
  `exposure_class` VARCHAR(255) DEFAULT '',
  `consistency_class` VARCHAR(255) DEFAULT '',
  `type_of_use` VARCHAR(255) DEFAULT '',
  `chloride_class` VARCHAR(255) DEFAULT '',
  `strength_development` VARCHAR(255) DEFAULT '',
  `humidity_class` VARCHAR(255) DEFAULT '',
  `cement_type` VARCHAR(255) DEFAULT '',
  `largest_grain` VARCHAR(255) DEFAULT '',
  `water_cement_value` VARCHAR(255) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `beton_extended` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `weight` INT UNSIGNED DEFAULT 0,
  `sieblinie` INT UNSIGNED DEFAULT 0,
  `konsistenzklasse` INT UNSIGNED DEFAULT 0,
  `wasserverbrauch` INT UNSIGNED DEFAULT 0,
  `mixtime` INT UNSIGNED DEFAULT 0,
  `max_mixvolume` DECIMAL(15,4) DEFAULT 0,
  `additive_forced` TINYINT UNSIGNED DEFAULT 0,
  `compressive_strength_class` VARCHAR(255) DEFAULT '',
  `exposure_class` VARCHAR(255) DEFAULT '',
  `consistency_class` VARCHAR(255) DEFAULT '',
  `type_of_use` VARCHAR(255) DEFAULT '',
  `chloride_class` VARCHAR(255) DEFAULT '',
  `strength_development` VARCHAR(255) DEFAULT '',
  `humidity_class` VARCHAR(255) DEFAULT '',
  `cement_type` VARCHAR(255) DEFAULT '',
  `largest_grain` VARCHAR(255) DEFAULT '',
  `water_cement_value` VARCHAR(255) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `beton_extended_component` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `parent` BINARY(16) NULL,
  `component` BINARY(16) NULL,
  `amount` DECIMAL(15,4) DEFAULT 0,
  `sorting` INT UNSIGNED DEFAULT 0,
  `seperate` TINYINT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `card_proofs` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `document` LONGBLOB NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `carts` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `invoice_guid` BINARY(16) NULL,
  `customer_guid` BINARY(16) NULL,
  `customer_string` TEXT DEFAULT '',
  `user_guid` BINARY(16) NULL,
  `user_string` VARCHAR(255) DEFAULT '',
  `payment` VARCHAR(64) DEFAULT '',
  `terminal` INT UNSIGNED DEFAULT 0,
  `terminal_string` VARCHAR(255) DEFAULT '',
  `number` BIGINT UNSIGNED DEFAULT 0,
  `number_formatted` VARCHAR(255) DEFAULT '',
  `number_offset` BIGINT UNSIGNED DEFAULT 0,
  `storno` TINYINT UNSIGNED DEFAULT 0,
  `storno_user` VARCHAR(255) DEFAULT '',
  `paid` TINYINT UNSIGNED DEFAULT 0,
  `reference` VARCHAR(255) DEFAULT '',
  `kennzeichen` VARCHAR(255) DEFAULT '',
  `sum` DECIMAL(15,4) DEFAULT 0,
  `discount` DECIMAL(15,4) DEFAULT 0,
  `bon` MEDIUMTEXT DEFAULT '',
  `lieferschein` MEDIUMTEXT DEFAULT '',
  `lieferschein_a4_pdf` BINARY(16) NULL,
  `lieferschein_a4_html` BINARY(16) NULL,
  `lieferschein_bon_html` BINARY(16) NULL,
  `lieferschein_xml` BINARY(16) NULL,
  `mixed` INT UNSIGNED DEFAULT 0,
  KEY `customer_guid` (`customer_guid`),
  KEY `invoice_guid` (`invoice_guid`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `cart_items` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `cart_guid` BINARY(16) NULL,
  `product_guid` BINARY(16) NULL,
  `product_name` VARCHAR(255) DEFAULT '',
  `discountable` TINYINT UNSIGNED DEFAULT 0,
  `amount` DECIMAL(15,4) DEFAULT 0,
  `einheit` VARCHAR(64) DEFAULT '',
  `portionen` INT UNSIGNED DEFAULT 0,
  `at_once` TINYINT UNSIGNED DEFAULT 0,
  `variable` TINYINT UNSIGNED DEFAULT 0,
  `water` DECIMAL(15,4) DEFAULT 0,
  `verzoegerer` INT UNSIGNED DEFAULT 0,
  `price` DECIMAL(15,4) DEFAULT 0,
  `einzelpreis` DECIMAL(15,4) DEFAULT 0,
  `steuersatz` DECIMAL(15,4) DEFAULT 0,
  `staffelpreis` DECIMAL(15,4) DEFAULT 0,
  `staffelmenge` DECIMAL(15,4) DEFAULT 0,
  `base_item_guid` BINARY(16) NULL,
  `discount` DECIMAL(15,4) DEFAULT 0,
  `zws` TINYINT UNSIGNED DEFAULT 0,
  `code_number` BIGINT UNSIGNED DEFAULT 0,
  `code` BLOB NULL,
  `abholbeleg` MEDIUMTEXT DEFAULT '',
  `abholschein` MEDIUMTEXT DEFAULT '',
  `abholbeleg_a4_pdf` BINARY(16) NULL,
  `abholbeleg_a4_html` BINARY(16) NULL,
  `abholbeleg_bon_html` BINARY(16) NULL,
  `mixed` INT UNSIGNED DEFAULT 0,
  `mixed_tstamp` DATETIME NULL,
  `mixed_remaining` DECIMAL(15,4) DEFAULT 0,
  `quantity_code` INT UNSIGNED DEFAULT 0,
  KEY `cart_guid` (`cart_guid`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `components` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `dichte` DECIMAL(15,4) DEFAULT 0,
  `sensor_offset` DECIMAL(15,4) DEFAULT 0,
  `sensor_increment` DECIMAL(15,4) DEFAULT 0,
  `preis` DECIMAL(15,4) DEFAULT 0,
  `preis_art` INT UNSIGNED DEFAULT 0,
  `art` INT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- number_offset is signed: NumberGenerator.GenerateNewCustomer unboxes MAX(number_offset) as long.
-- name is read only in Kunde's ORDER BY `customer`.name.
CREATE TABLE IF NOT EXISTS `customer` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `deleted` TINYINT UNSIGNED NOT NULL DEFAULT 0,
  `parent_guid` BINARY(16) NULL,
  `number` INT UNSIGNED DEFAULT 0,
  `number_formatted` VARCHAR(255) DEFAULT '',
  `number_offset` BIGINT DEFAULT 0,
  `name` VARCHAR(255) DEFAULT '',
  `first_name` VARCHAR(255) DEFAULT '',
  `last_name` VARCHAR(255) DEFAULT '',
  `company_name` VARCHAR(255) DEFAULT '',
  `title` VARCHAR(255) DEFAULT '',
  `address_1` VARCHAR(255) DEFAULT '',
  `address_2` VARCHAR(255) DEFAULT '',
  `zipcode` VARCHAR(32) DEFAULT '',
  `city` VARCHAR(255) DEFAULT '',
  `country` VARCHAR(255) DEFAULT '',
  `email` VARCHAR(255) DEFAULT '',
  `phone` VARCHAR(255) DEFAULT '',
  `password` VARCHAR(255) DEFAULT '',
  `disabled` TINYINT UNSIGNED DEFAULT 0,
  `pw_reset_requested` TINYINT UNSIGNED DEFAULT 0,
  `service_pin` VARCHAR(64) DEFAULT '',
  `service_pin_required` TINYINT UNSIGNED DEFAULT 0,
  `may_buy_on_credit` TINYINT UNSIGNED DEFAULT 0,
  `discount` DECIMAL(15,4) DEFAULT 0,
  `automatic_billing` INT UNSIGNED DEFAULT 0,
  `automatic_billing_day` INT UNSIGNED DEFAULT 0,
  `local_reference` VARCHAR(255) DEFAULT '',
  `group_bills_by_month` TINYINT UNSIGNED DEFAULT 0,
  `group_bills_by_reference` TINYINT UNSIGNED DEFAULT 0,
  `uuid` VARCHAR(64) DEFAULT '',
  `steuer_nummer` VARCHAR(255) DEFAULT '',
  `steuer_id` VARCHAR(255) DEFAULT '',
  `idcard_guid` BINARY(16) NULL,
  `ignore_invoice` TINYINT UNSIGNED DEFAULT 0,
  `inherit_discount` TINYINT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- Emptied by the Wechselmanager's TRUNCATE list; no class reads it.
CREATE TABLE IF NOT EXISTS `discount_codes` (
  `id` BINARY(16) NOT NULL PRIMARY KEY
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `discounts` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `type` VARCHAR(64) DEFAULT '',
  `percentage` DECIMAL(15,4) DEFAULT 0,
  `fixed` DECIMAL(15,4) DEFAULT 0,
  `min` DECIMAL(15,4) DEFAULT 0,
  `product_based` TINYINT UNSIGNED DEFAULT 0,
  `all_products` TINYINT UNSIGNED DEFAULT 0,
  `all_customers` TINYINT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- name is read only in ORDER BY name.
CREATE TABLE IF NOT EXISTS `discounts_articles` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `articles_guid` BINARY(16) NULL,
  `discounts_guid` BINARY(16) NULL,
  `name` VARCHAR(255) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

-- name is read only in ORDER BY name.
CREATE TABLE IF NOT EXISTS `discounts_customer` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `customer_guid` BINARY(16) NULL,
  `discounts_guid` BINARY(16) NULL,
  `name` VARCHAR(255) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `documents` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `customer_guid` BINARY(16) NULL,
  `description` VARCHAR(255) DEFAULT '',
  `format` VARCHAR(32) DEFAULT '',
  `document` LONGBLOB NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `fees` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `percentage` DECIMAL(15,4) DEFAULT 0,
  `fixed` DECIMAL(15,4) DEFAULT 0,
  `optional` TINYINT UNSIGNED DEFAULT 0,
  `mengenabhaengig` TINYINT UNSIGNED DEFAULT 0,
  `saturday` TINYINT UNSIGNED DEFAULT 0,
  `sunday` TINYINT UNSIGNED DEFAULT 0,
  `holiday_all` TINYINT UNSIGNED DEFAULT 0,
  `holiday_typ1` TINYINT UNSIGNED DEFAULT 0,
  `holiday_typ2` TINYINT UNSIGNED DEFAULT 0,
  `product_based` TINYINT UNSIGNED DEFAULT 0,
  `all_products` TINYINT UNSIGNED DEFAULT 0,
  `zugferd_quantity_code` INT UNSIGNED DEFAULT 0,
  `zugferd_quantity_value` DECIMAL(15,4) DEFAULT 0,
  `zugferd_handle_as_charge` TINYINT UNSIGNED DEFAULT 0,
  `zugferd_handle_as_line_item` TINYINT UNSIGNED DEFAULT 0,
  `zugferd_handle_as_shipping_fee` TINYINT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- name is read only in ORDER BY name.
CREATE TABLE IF NOT EXISTS `fees_articles` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `articles_guid` BINARY(16) NULL,
  `fees_guid` BINARY(16) NULL,
  `name` VARCHAR(255) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `feiertage` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `date` DATETIME NOT NULL,
  `name` VARCHAR(255) DEFAULT '',
  `typ1` TINYINT UNSIGNED DEFAULT 0,
  `typ2` TINYINT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `groups` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `canEinstellungen` TINYINT UNSIGNED DEFAULT 0,
  `canKunden` TINYINT UNSIGNED DEFAULT 0,
  `canKasse` TINYINT UNSIGNED DEFAULT 0,
  `canProdukte` TINYINT UNSIGNED DEFAULT 0,
  `FrontendAdministration` TINYINT UNSIGNED DEFAULT 0,
  `FrontendKasse` TINYINT UNSIGNED DEFAULT 0,
  `FrontendKioskbelege` TINYINT UNSIGNED DEFAULT 0,
  `FrontendSammelrechnungen` TINYINT UNSIGNED DEFAULT 0,
  `KundenLesen` TINYINT UNSIGNED DEFAULT 0,
  `KundenSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `KassenbuchLesen` TINYINT UNSIGNED DEFAULT 0,
  `KassenbuchSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `KassenbuchLöschen` TINYINT UNSIGNED DEFAULT 0,
  `KassenbuchExport` TINYINT UNSIGNED DEFAULT 0,
  `RechnungenLesen` TINYINT UNSIGNED DEFAULT 0,
  `RechnungenLöschen` TINYINT UNSIGNED DEFAULT 0,
  `RechnungenExport` TINYINT UNSIGNED DEFAULT 0,
  `ProdukteLesen` TINYINT UNSIGNED DEFAULT 0,
  `ProdukteSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `ProdukteLöschen` TINYINT UNSIGNED DEFAULT 0,
  `ProdukteSortierung` TINYINT UNSIGNED DEFAULT 0,
  `ProdukteAdditivpreise` TINYINT UNSIGNED DEFAULT 0,
  `ProduktkategorienLesen` TINYINT UNSIGNED DEFAULT 0,
  `ProduktkategorienSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `ProduktkategorienLöschen` TINYINT UNSIGNED DEFAULT 0,
  `RabattsätzeLesen` TINYINT UNSIGNED DEFAULT 0,
  `RabattsätzeSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `RabattsätzeLöschen` TINYINT UNSIGNED DEFAULT 0,
  `BetonsortenLesen` TINYINT UNSIGNED DEFAULT 0,
  `BetonsortenSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `BetonsortenLöschen` TINYINT UNSIGNED DEFAULT 0,
  `KomponentenLesen` TINYINT UNSIGNED DEFAULT 0,
  `KomponentenSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `KomponentenLöschen` TINYINT UNSIGNED DEFAULT 0,
  `AnlagenkonfigurationLesen` TINYINT UNSIGNED DEFAULT 0,
  `AnlagenkonfigurationSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `BenutzerLesen` TINYINT UNSIGNED DEFAULT 0,
  `BenutzerSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `BenutzerLöschen` TINYINT UNSIGNED DEFAULT 0,
  `BenutzergruppenLesen` TINYINT UNSIGNED DEFAULT 0,
  `BenutzergruppenSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `BenutzergruppenLöschen` TINYINT UNSIGNED DEFAULT 0,
  `FeiertageLesen` TINYINT UNSIGNED DEFAULT 0,
  `FeiertageSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `FeiertageLöschen` TINYINT UNSIGNED DEFAULT 0,
  `GebührenLesen` TINYINT UNSIGNED DEFAULT 0,
  `GebührenSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `GebührenLöschen` TINYINT UNSIGNED DEFAULT 0,
  `BarzahlungsartenLesen` TINYINT UNSIGNED DEFAULT 0,
  `BarzahlungsartenSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `BarzahlungsartenLöschen` TINYINT UNSIGNED DEFAULT 0,
  `UnternehmenLesen` TINYINT UNSIGNED DEFAULT 0,
  `UnternehmenSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `SynchronisationLesen` TINYINT UNSIGNED DEFAULT 0,
  `SynchronisationSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `NummerierungLesen` TINYINT UNSIGNED DEFAULT 0,
  `NummerierungSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `KioskmodusLesen` TINYINT UNSIGNED DEFAULT 0,
  `ExportLesen` TINYINT UNSIGNED DEFAULT 0,
  `ExportSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `AnlageLesen` TINYINT UNSIGNED DEFAULT 0,
  `AnlageSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `ZvtLesen` TINYINT UNSIGNED DEFAULT 0,
  `ZvtSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `RfidLesen` TINYINT UNSIGNED DEFAULT 0,
  `RfidSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `DruckeinstellungenLesen` TINYINT UNSIGNED DEFAULT 0,
  `DruckeinstellungenSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `ExperteneinstellungenLesen` TINYINT UNSIGNED DEFAULT 0,
  `ExperteneinstellungenSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `LogsLesen` TINYINT UNSIGNED DEFAULT 0,
  `LogsSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `LogsLöschen` TINYINT UNSIGNED DEFAULT 0,
  `ECBelegeLesen` TINYINT UNSIGNED DEFAULT 0,
  `BackupsLesen` TINYINT UNSIGNED DEFAULT 0,
  `BackupsSchreiben` TINYINT UNSIGNED DEFAULT 0,
  `BackupsLöschen` TINYINT UNSIGNED DEFAULT 0,
  `BackupsWiederherstellen` TINYINT UNSIGNED DEFAULT 0,
  `AnlagenStatusLesen` TINYINT UNSIGNED DEFAULT 0,
  `StatistikLesen` TINYINT UNSIGNED DEFAULT 0,
  `MischprotokollLesen` TINYINT UNSIGNED DEFAULT 0,
  `FehlerprotokollLesen` TINYINT UNSIGNED DEFAULT 0,
  `KommunikationseinstellungenLesen` TINYINT UNSIGNED DEFAULT 0,
  `KommunikationseinstellungenSchreiben` TINYINT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- number_offset is unsigned 64 bit: NumberGenerator.GenerateNewOrder unboxes MAX(number_offset) as ulong.
CREATE TABLE IF NOT EXISTS `invoices` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `customer_guid` BINARY(16) NULL,
  `customer_string` TEXT DEFAULT '',
  `custom_adress_field` TEXT DEFAULT '',
  `html` MEDIUMTEXT DEFAULT '',
  `bon` MEDIUMTEXT DEFAULT '',
  `number_offset` BIGINT UNSIGNED DEFAULT 0,
  `number_formatted` VARCHAR(255) DEFAULT '',
  `sum` DECIMAL(15,4) DEFAULT 0,
  `rechnung_a4_pdf` BINARY(16) NULL,
  `rechnung_a4_html` BINARY(16) NULL,
  `rechnung_bon_html` BINARY(16) NULL,
  `rechnung_xml` BINARY(16) NULL,
  KEY `customer_guid` (`customer_guid`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `machine_messages` (
  `id` BIGINT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `param` TEXT DEFAULT '',
  `handled` TINYINT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `machine_mix_protocol` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `terminal_id` INT UNSIGNED DEFAULT 0,
  `customer_number` VARCHAR(255) DEFAULT '',
  `cart_id` VARCHAR(255) DEFAULT '',
  `cart_item_guid` BINARY(16) NULL,
  `code_number` INT UNSIGNED DEFAULT 0,
  `volume_total` DECIMAL(15,4) DEFAULT 0,
  `volume_mixed` DECIMAL(15,4) DEFAULT 0,
  `volume_remaining` DECIMAL(15,4) DEFAULT 0,
  `mixtures_total` INT UNSIGNED DEFAULT 0,
  `mixture_current` INT UNSIGNED DEFAULT 0,
  `recipe_name` VARCHAR(255) DEFAULT '',
  `mixtime` INT UNSIGNED DEFAULT 0,
  `ingridient1_name` VARCHAR(255) DEFAULT '',
  `ingridient1_soll` DECIMAL(15,4) DEFAULT 0,
  `ingridient1_ist` DECIMAL(15,4) DEFAULT 0,
  `ingridient1_feuchte` DECIMAL(15,4) DEFAULT 0,
  `ingridient2_name` VARCHAR(255) DEFAULT '',
  `ingridient2_soll` DECIMAL(15,4) DEFAULT 0,
  `ingridient2_ist` DECIMAL(15,4) DEFAULT 0,
  `ingridient2_feuchte` DECIMAL(15,4) DEFAULT 0,
  `ingridient3_name` VARCHAR(255) DEFAULT '',
  `ingridient3_soll` DECIMAL(15,4) DEFAULT 0,
  `ingridient3_ist` DECIMAL(15,4) DEFAULT 0,
  `ingridient3_feuchte` DECIMAL(15,4) DEFAULT 0,
  `ingridient4_name` VARCHAR(255) DEFAULT '',
  `ingridient4_soll` DECIMAL(15,4) DEFAULT 0,
  `ingridient4_ist` DECIMAL(15,4) DEFAULT 0,
  `ingridient4_feuchte` DECIMAL(15,4) DEFAULT 0,
  `ingridient5_name` VARCHAR(255) DEFAULT '',
  `ingridient5_soll` DECIMAL(15,4) DEFAULT 0,
  `ingridient5_ist` DECIMAL(15,4) DEFAULT 0,
  `ingridient5_feuchte` DECIMAL(15,4) DEFAULT 0,
  `ingridient6_name` VARCHAR(255) DEFAULT '',
  `ingridient6_soll` DECIMAL(15,4) DEFAULT 0,
  `ingridient6_ist` DECIMAL(15,4) DEFAULT 0,
  `ingridient6_feuchte` DECIMAL(15,4) DEFAULT 0,
  `silo1_name` VARCHAR(255) DEFAULT '',
  `silo1_soll` DECIMAL(15,4) DEFAULT 0,
  `silo1_ist` DECIMAL(15,4) DEFAULT 0,
  `silo2_name` VARCHAR(255) DEFAULT '',
  `silo2_soll` DECIMAL(15,4) DEFAULT 0,
  `silo2_ist` DECIMAL(15,4) DEFAULT 0,
  `wasser_name` VARCHAR(255) DEFAULT '',
  `wasser_soll` DECIMAL(15,4) DEFAULT 0,
  `wasser_ist` DECIMAL(15,4) DEFAULT 0,
  `additiv1_name` VARCHAR(255) DEFAULT '',
  `additiv1_soll` DECIMAL(15,4) DEFAULT 0,
  `additiv1_ist` DECIMAL(15,4) DEFAULT 0,
  `additiv2_name` VARCHAR(255) DEFAULT '',
  `additiv2_soll` DECIMAL(15,4) DEFAULT 0,
  `additiv2_ist` DECIMAL(15,4) DEFAULT 0,
  `additiv3_name` VARCHAR(255) DEFAULT '',
  `additiv3_soll` DECIMAL(15,4) DEFAULT 0,
  `additiv3_ist` DECIMAL(15,4) DEFAULT 0,
  `additiv4_name` VARCHAR(255) DEFAULT '',
  `additiv4_soll` DECIMAL(15,4) DEFAULT 0,
  `additiv4_ist` DECIMAL(15,4) DEFAULT 0,
  `additiv5_name` VARCHAR(255) DEFAULT '',
  `additiv5_soll` DECIMAL(15,4) DEFAULT 0,
  `additiv5_ist` DECIMAL(15,4) DEFAULT 0,
  KEY `code_number` (`code_number`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `models` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `minimum_portion` DECIMAL(15,4) DEFAULT 0,
  `maximum_portion` DECIMAL(15,4) DEFAULT 0,
  `qrcode_version` INT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- Older order journal (Bestellung) and its bill links.
CREATE TABLE IF NOT EXISTS `orders` (
  `id` BIGINT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `customer` BIGINT UNSIGNED NULL,
  `customer_string` TEXT DEFAULT '',
  `product` BIGINT UNSIGNED NULL,
  `product_string` VARCHAR(255) DEFAULT '',
  `user` BIGINT UNSIGNED NULL,
  `user_string` VARCHAR(255) DEFAULT '',
  `payment` VARCHAR(64) DEFAULT '',
  `terminal` BIGINT UNSIGNED NULL,
  `terminal_string` VARCHAR(255) DEFAULT '',
  `menge` DECIMAL(15,4) DEFAULT 0,
  `portion` DECIMAL(15,4) DEFAULT 0,
  `price` DECIMAL(15,4) DEFAULT 0,
  `vat` DECIMAL(15,4) DEFAULT 0,
  `vat_price` DECIMAL(15,4) DEFAULT 0,
  `sum` DECIMAL(15,4) DEFAULT 0,
  `code` BLOB NULL,
  `number` BIGINT UNSIGNED DEFAULT 0,
  `number_offset` INT UNSIGNED DEFAULT 0,
  `number_formatted` VARCHAR(255) DEFAULT '',
  `storno` TINYINT UNSIGNED DEFAULT 0,
  `storno_user` VARCHAR(255) DEFAULT '',
  `paid` TINYINT UNSIGNED DEFAULT 0,
  `reference` VARCHAR(255) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `bills2orders` (
  `bills_id` BIGINT UNSIGNED NOT NULL,
  `orders_id` BIGINT UNSIGNED NOT NULL,
  PRIMARY KEY (`bills_id`, `orders_id`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `payment_pseudo_method` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `document_title` VARCHAR(255) DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

-- sorting is unsigned 32 bit: ProduktKategorie.Create unboxes MAX(sorting) as UInt32.
CREATE TABLE IF NOT EXISTS `product_categories` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `name` VARCHAR(255) DEFAULT '',
  `sorting` INT UNSIGNED DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `product_categories_extended` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `articles_guid` BINARY(16) NULL,
  `product_categories_guid` BINARY(16) NULL
) DEFAULT CHARSET=utf8mb4;

-- id is read when a row is pushed to the remote database; product only in ORDER BY.
CREATE TABLE IF NOT EXISTS `product_prices` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT UNIQUE,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `product_guid` BINARY(16) NULL,
  `product` INT UNSIGNED DEFAULT 0,
  `min_amount` DECIMAL(15,4) DEFAULT 0,
  `price` DECIMAL(15,4) DEFAULT 0,
  `discount` DECIMAL(15,4) DEFAULT 0,
  KEY `product_guid` (`product_guid`)
) DEFAULT CHARSET=utf8mb4;

-- date is read only by Anlagenkonfiguration's existence check (WHERE `date` = @date).
CREATE TABLE IF NOT EXISTS `system_configuration` (
  `id` BINARY(16) NOT NULL PRIMARY KEY,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `date` DATETIME NULL,
  `name` VARCHAR(255) DEFAULT '',
  `count` INT UNSIGNED DEFAULT 0,
  `item1` BINARY(16) NULL,
  `item2` BINARY(16) NULL,
  `item3` BINARY(16) NULL,
  `item4` BINARY(16) NULL,
  `item5` BINARY(16) NULL,
  `item6` BINARY(16) NULL
) DEFAULT CHARSET=utf8mb4;

-- id is read when a row is pushed to the remote database.
CREATE TABLE IF NOT EXISTS `users` (
  `guid` BINARY(16) NOT NULL PRIMARY KEY,
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT UNIQUE,
  `crdate` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `tstamp` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `nummer` VARCHAR(64) DEFAULT '',
  `name` VARCHAR(255) DEFAULT '',
  `pin` VARCHAR(64) DEFAULT '',
  `group_guid` BINARY(16) NULL,
  `disabled` TINYINT UNSIGNED DEFAULT 0,
  `lastlogin` DATETIME NULL
) DEFAULT CHARSET=utf8mb4;
