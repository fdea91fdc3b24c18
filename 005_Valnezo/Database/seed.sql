-- What a first start of the register needs (loaded by scripts/start-kasse.sh after scripts/db.sh):
-- in the company's remote database a machine model and this register's terminal row (company 1,
-- terminal number 1), and in both databases a user group for the register staff and one user
-- (number 1001, PIN 1234) with the same guid, so the sync matches them. No licence setting.
-- Existing rows are kept; each statement can run again.

INSERT IGNORE INTO `betontankstelle_remote`.`models` (`id`, `name`, `minimum_portion`, `maximum_portion`, `qrcode_version`, `baender`)
  VALUES (1, 'Quasimix', 0.25, 1.0, 1, 2);

INSERT IGNORE INTO `betontankstelle_remote`.`terminal` (`id`, `company_id`, `model_id`, `name`, `terminal_number`, `address`, `street`, `number`, `zip`, `city`,
    `number_format`, `delivery_format`, `customer_format`, `code_valid_hours`)
  VALUES (1, 1, 1, 'Betonstation Nord', 1, 'Betonstation Nord GmbH', 'Industriestraße', '1', '12345', 'Musterstadt',
    'R%Y-%6', 'L%Y-%6', 'K-%5', 24);

INSERT IGNORE INTO `betontankstelle_remote`.`groups` (`guid`, `name`, `canEinstellungen`, `canKunden`, `canKasse`, `canProdukte`,
    `FrontendAdministration`, `FrontendKasse`, `KundenLesen`, `KundenSchreiben`)
  VALUES (UNHEX('6B617373652D67727570706531303031'), 'Kasse', 1, 1, 1, 1, 1, 1, 1, 1);
INSERT IGNORE INTO `betontankstelle`.`groups` (`guid`, `name`, `canEinstellungen`, `canKunden`, `canKasse`, `canProdukte`,
    `FrontendAdministration`, `FrontendKasse`, `KundenLesen`, `KundenSchreiben`)
  VALUES (UNHEX('6B617373652D67727570706531303031'), 'Kasse', 1, 1, 1, 1, 1, 1, 1, 1);

INSERT IGNORE INTO `betontankstelle_remote`.`users` (`guid`, `nummer`, `name`, `pin`, `group_guid`, `disabled`)
  VALUES (UNHEX('6B617373652D62656E75747A65723031'), '1001', 'Kassierer', '1234', UNHEX('6B617373652D67727570706531303031'), 0);
INSERT IGNORE INTO `betontankstelle`.`users` (`guid`, `nummer`, `name`, `pin`, `group_guid`, `disabled`)
  VALUES (UNHEX('6B617373652D62656E75747A65723031'), '1001', 'Kassierer', '1234', UNHEX('6B617373652D67727570706531303031'), 0);
