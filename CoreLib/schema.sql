-- The news tables the Core program and the Core service read and write; safe to run again.
CREATE TABLE IF NOT EXISTS packets (
    id serial PRIMARY KEY,
    name varchar(100) NOT NULL,
    send_hour int NOT NULL,
    send_minute_id int NOT NULL
);
CREATE TABLE IF NOT EXISTS options (
    id serial PRIMARY KEY,
    packet_id int NOT NULL REFERENCES packets,
    category varchar(50) NOT NULL,
    last_update timestamp NOT NULL
);
CREATE TABLE IF NOT EXISTS articles (
    id serial PRIMARY KEY,
    category varchar(50) NOT NULL,
    title varchar(200) NOT NULL,
    published timestamp NOT NULL
);
CREATE TABLE IF NOT EXISTS outbox (
    id serial PRIMARY KEY,
    packet_id int NOT NULL REFERENCES packets,
    sent timestamp NOT NULL,
    body text NOT NULL
);
