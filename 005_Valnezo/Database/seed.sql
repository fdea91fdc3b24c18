-- What a first start of the register needs (loaded by scripts/start-kasse.sh after scripts/db.sh):
-- in the company's remote database a machine model and this register's terminal row (company 1,
-- terminal number 1), and in both databases a user group for the register staff, with the rights of the admin area, and one user
-- (number 1001, PIN 1234) with the same guid, so the sync matches them, and the user without a group that
-- a terminal in kiosk mode logs in with (number 0000, PIN 0000). No licence setting.
-- Existing rows are kept; each statement can run again.

INSERT IGNORE INTO `betontankstelle_remote`.`models` (`id`, `name`, `minimum_portion`, `maximum_portion`, `qrcode_version`, `baender`)
  VALUES (1, 'Quasimix', 0.25, 1.0, 1, 2);

INSERT IGNORE INTO `betontankstelle_remote`.`terminal` (`id`, `company_id`, `model_id`, `name`, `terminal_number`, `address`, `street`, `number`, `zip`, `city`,
    `number_format`, `delivery_format`, `customer_format`, `code_valid_hours`)
  VALUES (1, 1, 1, 'Betonstation Nord', 1, 'Betonstation Nord GmbH', 'Industriestraße', '1', '12345', 'Musterstadt',
    'R%Y-%6', 'L%Y-%6', 'K-%5', 24);

-- The key the register XORs each machine code with (Terminal.keyFile, read from this row at the
-- start) and the mixing machine reads it with; a newer time stamp makes the register fetch it.
UPDATE `betontankstelle_remote`.`terminal` SET `keyfile` = UNHEX('4265746F6E73746174696F6E312D4B65'), `tstamp` = NOW()
  WHERE `id` = 1 AND `keyfile` IS NULL;

INSERT IGNORE INTO `betontankstelle_remote`.`groups` (`guid`, `name`, `canEinstellungen`, `canKunden`, `canKasse`, `canProdukte`,
    `FrontendAdministration`, `FrontendKasse`, `KundenLesen`, `KundenSchreiben`,
    `BenutzerLesen`, `BenutzerSchreiben`, `BenutzerLöschen`, `BenutzergruppenLesen`, `BenutzergruppenSchreiben`, `BenutzergruppenLöschen`, `FeiertageLesen`, `FeiertageSchreiben`, `FeiertageLöschen`,
    `GebührenLesen`, `GebührenSchreiben`, `GebührenLöschen`, `BetonsortenLesen`, `BetonsortenSchreiben`, `BetonsortenLöschen`, `AnlagenkonfigurationLesen`, `AnlagenkonfigurationSchreiben`, `DruckeinstellungenLesen`,
    `DruckeinstellungenSchreiben`, `ExportLesen`, `ExportSchreiben`, `BackupsLesen`, `BackupsSchreiben`, `BackupsLöschen`, `BackupsWiederherstellen`)
  VALUES (UNHEX('6B617373652D67727570706531303031'), 'Kasse', 1, 1, 1, 1, 1, 1, 1, 1,
    1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
INSERT IGNORE INTO `betontankstelle`.`groups` (`guid`, `name`, `canEinstellungen`, `canKunden`, `canKasse`, `canProdukte`,
    `FrontendAdministration`, `FrontendKasse`, `KundenLesen`, `KundenSchreiben`,
    `BenutzerLesen`, `BenutzerSchreiben`, `BenutzerLöschen`, `BenutzergruppenLesen`, `BenutzergruppenSchreiben`, `BenutzergruppenLöschen`, `FeiertageLesen`, `FeiertageSchreiben`, `FeiertageLöschen`,
    `GebührenLesen`, `GebührenSchreiben`, `GebührenLöschen`, `BetonsortenLesen`, `BetonsortenSchreiben`, `BetonsortenLöschen`, `AnlagenkonfigurationLesen`, `AnlagenkonfigurationSchreiben`, `DruckeinstellungenLesen`,
    `DruckeinstellungenSchreiben`, `ExportLesen`, `ExportSchreiben`, `BackupsLesen`, `BackupsSchreiben`, `BackupsLöschen`, `BackupsWiederherstellen`)
  VALUES (UNHEX('6B617373652D67727570706531303031'), 'Kasse', 1, 1, 1, 1, 1, 1, 1, 1,
    1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);

INSERT IGNORE INTO `betontankstelle_remote`.`users` (`guid`, `nummer`, `name`, `pin`, `group_guid`, `disabled`)
  VALUES (UNHEX('6B617373652D62656E75747A65723031'), '1001', 'Kassierer', '1234', UNHEX('6B617373652D67727570706531303031'), 0);
INSERT IGNORE INTO `betontankstelle`.`users` (`guid`, `nummer`, `name`, `pin`, `group_guid`, `disabled`)
  VALUES (UNHEX('6B617373652D62656E75747A65723031'), '1001', 'Kassierer', '1234', UNHEX('6B617373652D67727570706531303031'), 0);
INSERT IGNORE INTO `betontankstelle_remote`.`users` (`guid`, `nummer`, `name`, `pin`, `disabled`)
  VALUES (UNHEX('6B617373652D6B696F736B2D30303030'), '0000', 'Kiosk', '0000', 0);
INSERT IGNORE INTO `betontankstelle`.`users` (`guid`, `nummer`, `name`, `pin`, `disabled`)
  VALUES (UNHEX('6B617373652D6B696F736B2D30303030'), '0000', 'Kiosk', '0000', 0);

-- What a sale needs (issue 6), in both databases with the same ids and time stamps, so the sync at
-- the start has nothing to move: two customers (4711 may buy on account and has a service PIN,
-- 4712 pays cash), the components and recipe of one concrete (PLU 101, sold per m³) and one
-- non-concrete product with tiered prices (PLU 201, gravel per t), fees (every day for the concrete,
-- one to choose for both, Saturday, Sunday and holiday for the gravel), a discount above 100 EUR
-- for all products and two holidays.
INSERT IGNORE INTO `betontankstelle_remote`.`customer` (`guid`, `crdate`, `tstamp`, `number`, `number_formatted`, `name`, `first_name`, `last_name`, `company_name`, `address_1`, `zipcode`, `city`, `country`, `service_pin`, `service_pin_required`, `may_buy_on_credit`, `discount`)
  VALUES (UNHEX('6B617373652D6B756E64652D34373131'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 4711, 'K-04711', 'Bau Müller GmbH', 'Max', 'Müller', 'Bau Müller GmbH', 'Hauptstraße 5', '12345', 'Musterstadt', 'DE', '4321', 1, 1, 0),
    (UNHEX('6B617373652D6B756E64652D34373132'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 4712, 'K-04712', 'Erika Schmidt', 'Erika', 'Schmidt', '', 'Gartenweg 2', '12346', 'Nachbarort', 'DE', '', 0, 0, 0);
INSERT IGNORE INTO `betontankstelle`.`customer` (`guid`, `crdate`, `tstamp`, `number`, `number_formatted`, `name`, `first_name`, `last_name`, `company_name`, `address_1`, `zipcode`, `city`, `country`, `service_pin`, `service_pin_required`, `may_buy_on_credit`, `discount`)
  VALUES (UNHEX('6B617373652D6B756E64652D34373131'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 4711, 'K-04711', 'Bau Müller GmbH', 'Max', 'Müller', 'Bau Müller GmbH', 'Hauptstraße 5', '12345', 'Musterstadt', 'DE', '4321', 1, 1, 0),
    (UNHEX('6B617373652D6B756E64652D34373132'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 4712, 'K-04712', 'Erika Schmidt', 'Erika', 'Schmidt', '', 'Gartenweg 2', '12346', 'Nachbarort', 'DE', '', 0, 0, 0);

INSERT IGNORE INTO `betontankstelle_remote`.`components` (`id`, `crdate`, `tstamp`, `name`, `dichte`, `preis`, `art`)
  VALUES (UNHEX('6B617373652D6B6F6D702D7A656D6E74'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Zement CEM II/A-LL 42,5 N', 3.1000, 0.1200, 0),
    (UNHEX('6B617373652D6B6F6D702D73616E6430'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Sand 0/2', 2.6500, 0.0150, 0),
    (UNHEX('6B617373652D6B6F6D702D6B69657332'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Kies 2/16', 2.6500, 0.0120, 0),
    (UNHEX('6B617373652D6B6F6D702D7761737365'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Wasser', 1.0000, 0.0000, 0);
INSERT IGNORE INTO `betontankstelle`.`components` (`id`, `crdate`, `tstamp`, `name`, `dichte`, `preis`, `art`)
  VALUES (UNHEX('6B617373652D6B6F6D702D7A656D6E74'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Zement CEM II/A-LL 42,5 N', 3.1000, 0.1200, 0),
    (UNHEX('6B617373652D6B6F6D702D73616E6430'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Sand 0/2', 2.6500, 0.0150, 0),
    (UNHEX('6B617373652D6B6F6D702D6B69657332'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Kies 2/16', 2.6500, 0.0120, 0),
    (UNHEX('6B617373652D6B6F6D702D7761737365'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Wasser', 1.0000, 0.0000, 0);

INSERT IGNORE INTO `betontankstelle_remote`.`beton` (`guid`, `crdate`, `tstamp`, `name`, `weight`, `mixtime`, `component_count`, `component1`, `component2`, `component3`, `component4`, `component1_name`, `component2_name`, `component3_name`, `component4_name`, `component1_label`, `component2_label`, `component3_label`, `component4_label`, `component1_order`, `component2_order`, `component3_order`, `component4_order`, `compressive_strength_class`, `exposure_class`, `consistency_class`, `cement_type`, `largest_grain`, `water_cement_value`)
  VALUES (UNHEX('6B617373652D6265746F6E2D63323566'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Beton C25/30 F3', 2300, 60, 4, 320, 800, 1010, 170, 'Zement CEM II/A-LL 42,5 N', 'Sand 0/2', 'Kies 2/16', 'Wasser', 'Zement', 'Sand', 'Kies', 'Wasser', 1, 2, 3, 4, 'C25/30', 'XC4', 'F3', 'CEM II/A-LL 42,5 N', '16', '0,55');
INSERT IGNORE INTO `betontankstelle`.`beton` (`guid`, `crdate`, `tstamp`, `name`, `weight`, `mixtime`, `component_count`, `component1`, `component2`, `component3`, `component4`, `component1_name`, `component2_name`, `component3_name`, `component4_name`, `component1_label`, `component2_label`, `component3_label`, `component4_label`, `component1_order`, `component2_order`, `component3_order`, `component4_order`, `compressive_strength_class`, `exposure_class`, `consistency_class`, `cement_type`, `largest_grain`, `water_cement_value`)
  VALUES (UNHEX('6B617373652D6265746F6E2D63323566'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Beton C25/30 F3', 2300, 60, 4, 320, 800, 1010, 170, 'Zement CEM II/A-LL 42,5 N', 'Sand 0/2', 'Kies 2/16', 'Wasser', 'Zement', 'Sand', 'Kies', 'Wasser', 1, 2, 3, 4, 'C25/30', 'XC4', 'F3', 'CEM II/A-LL 42,5 N', '16', '0,55');

INSERT IGNORE INTO `betontankstelle_remote`.`articles` (`guid`, `crdate`, `tstamp`, `plu`, `name`, `unit`, `unit_decimals`, `beton_guid`, `price`, `tax`, `discountable`, `verkauf_terminal`, `verkauf_kasse`, `artikelnummer`, `sorting`, `in_use`)
  VALUES (UNHEX('6B617373652D617274696B656C313031'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', '101', 'Beton C25/30 F3', 'm³', 2, UNHEX('6B617373652D6265746F6E2D63323566'), 145.0000, 19.0000, 1, 1, 1, 'B-101', '1', 1),
    (UNHEX('6B617373652D617274696B656C323031'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', '201', 'Kies 2/16 lose', 't', 2, NULL, 28.5000, 19.0000, 1, 1, 1, 'S-201', '2', 1);
INSERT IGNORE INTO `betontankstelle`.`articles` (`guid`, `crdate`, `tstamp`, `plu`, `name`, `unit`, `unit_decimals`, `beton_guid`, `price`, `tax`, `discountable`, `verkauf_terminal`, `verkauf_kasse`, `artikelnummer`, `sorting`, `in_use`)
  VALUES (UNHEX('6B617373652D617274696B656C313031'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', '101', 'Beton C25/30 F3', 'm³', 2, UNHEX('6B617373652D6265746F6E2D63323566'), 145.0000, 19.0000, 1, 1, 1, 'B-101', '1', 1),
    (UNHEX('6B617373652D617274696B656C323031'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', '201', 'Kies 2/16 lose', 't', 2, NULL, 28.5000, 19.0000, 1, 1, 1, 'S-201', '2', 1);

INSERT IGNORE INTO `betontankstelle_remote`.`product_prices` (`guid`, `crdate`, `tstamp`, `product_guid`, `min_amount`, `price`, `discount`)
  VALUES (UNHEX('6B617373652D7374616666656C2D3035'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), 5.0000, 26.0000, 0),
    (UNHEX('6B617373652D7374616666656C2D3130'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), 10.0000, 0, 10.0000);
INSERT IGNORE INTO `betontankstelle`.`product_prices` (`guid`, `crdate`, `tstamp`, `product_guid`, `min_amount`, `price`, `discount`)
  VALUES (UNHEX('6B617373652D7374616666656C2D3035'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), 5.0000, 26.0000, 0),
    (UNHEX('6B617373652D7374616666656C2D3130'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), 10.0000, 0, 10.0000);

INSERT IGNORE INTO `betontankstelle_remote`.`fees` (`id`, `crdate`, `tstamp`, `name`, `percentage`, `fixed`, `optional`, `saturday`, `sunday`, `holiday_all`, `holiday_typ1`, `holiday_typ2`, `product_based`, `all_products`)
  VALUES (UNHEX('6B617373652D676562756568722D756D'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Umweltpauschale', 0, 3.5000, 0, 0, 0, 0, 0, 0, 1, 0),
    (UNHEX('6B617373652D676562756568722D7361'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Samstagszuschlag', 0, 25.0000, 0, 1, 0, 0, 0, 0, 1, 0),
    (UNHEX('6B617373652D676562756568722D736F'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Sonn- und Feiertagszuschlag', 10.0000, 0, 0, 0, 1, 1, 0, 0, 1, 0),
    (UNHEX('6B617373652D676562756568722D7265'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Reinigung Fahrzeug', 0, 15.0000, 1, 0, 0, 0, 0, 0, 1, 0);
INSERT IGNORE INTO `betontankstelle`.`fees` (`id`, `crdate`, `tstamp`, `name`, `percentage`, `fixed`, `optional`, `saturday`, `sunday`, `holiday_all`, `holiday_typ1`, `holiday_typ2`, `product_based`, `all_products`)
  VALUES (UNHEX('6B617373652D676562756568722D756D'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Umweltpauschale', 0, 3.5000, 0, 0, 0, 0, 0, 0, 1, 0),
    (UNHEX('6B617373652D676562756568722D7361'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Samstagszuschlag', 0, 25.0000, 0, 1, 0, 0, 0, 0, 1, 0),
    (UNHEX('6B617373652D676562756568722D736F'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Sonn- und Feiertagszuschlag', 10.0000, 0, 0, 0, 1, 1, 0, 0, 1, 0),
    (UNHEX('6B617373652D676562756568722D7265'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Reinigung Fahrzeug', 0, 15.0000, 1, 0, 0, 0, 0, 0, 1, 0);

INSERT IGNORE INTO `betontankstelle_remote`.`fees_articles` (`id`, `crdate`, `tstamp`, `articles_guid`, `fees_guid`, `name`)
  VALUES (UNHEX('6B617373652D6765626172742D313031'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C313031'), UNHEX('6B617373652D676562756568722D756D'), 'Umweltpauschale'),
    (UNHEX('6B617373652D6765626172742D313032'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C313031'), UNHEX('6B617373652D676562756568722D7265'), 'Reinigung Fahrzeug'),
    (UNHEX('6B617373652D6765626172742D323031'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), UNHEX('6B617373652D676562756568722D7361'), 'Samstagszuschlag'),
    (UNHEX('6B617373652D6765626172742D323032'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), UNHEX('6B617373652D676562756568722D736F'), 'Sonn- und Feiertagszuschlag'),
    (UNHEX('6B617373652D6765626172742D323033'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), UNHEX('6B617373652D676562756568722D7265'), 'Reinigung Fahrzeug');
INSERT IGNORE INTO `betontankstelle`.`fees_articles` (`id`, `crdate`, `tstamp`, `articles_guid`, `fees_guid`, `name`)
  VALUES (UNHEX('6B617373652D6765626172742D313031'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C313031'), UNHEX('6B617373652D676562756568722D756D'), 'Umweltpauschale'),
    (UNHEX('6B617373652D6765626172742D313032'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C313031'), UNHEX('6B617373652D676562756568722D7265'), 'Reinigung Fahrzeug'),
    (UNHEX('6B617373652D6765626172742D323031'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), UNHEX('6B617373652D676562756568722D7361'), 'Samstagszuschlag'),
    (UNHEX('6B617373652D6765626172742D323032'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), UNHEX('6B617373652D676562756568722D736F'), 'Sonn- und Feiertagszuschlag'),
    (UNHEX('6B617373652D6765626172742D323033'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', UNHEX('6B617373652D617274696B656C323031'), UNHEX('6B617373652D676562756568722D7265'), 'Reinigung Fahrzeug');

INSERT IGNORE INTO `betontankstelle_remote`.`discounts` (`id`, `crdate`, `tstamp`, `name`, `type`, `percentage`, `fixed`, `min`, `product_based`, `all_products`, `all_customers`)
  VALUES (UNHEX('6B617373652D7261626174742D313030'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Mengenrabatt', 'percent', 5.0000, 0, 100.0000, 0, 1, 1);
INSERT IGNORE INTO `betontankstelle`.`discounts` (`id`, `crdate`, `tstamp`, `name`, `type`, `percentage`, `fixed`, `min`, `product_based`, `all_products`, `all_customers`)
  VALUES (UNHEX('6B617373652D7261626174742D313030'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', 'Mengenrabatt', 'percent', 5.0000, 0, 100.0000, 0, 1, 1);

INSERT IGNORE INTO `betontankstelle_remote`.`feiertage` (`guid`, `crdate`, `tstamp`, `date`, `name`, `typ1`, `typ2`)
  VALUES (UNHEX('6B617373652D66656965727431323235'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-12-25 00:00:00', '1. Weihnachtstag', 1, 0),
    (UNHEX('6B617373652D66656965727431323236'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-12-26 00:00:00', '2. Weihnachtstag', 0, 1);
INSERT IGNORE INTO `betontankstelle`.`feiertage` (`guid`, `crdate`, `tstamp`, `date`, `name`, `typ1`, `typ2`)
  VALUES (UNHEX('6B617373652D66656965727431323235'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-12-25 00:00:00', '1. Weihnachtstag', 1, 0),
    (UNHEX('6B617373652D66656965727431323236'), '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-12-26 00:00:00', '2. Weihnachtstag', 0, 1);
