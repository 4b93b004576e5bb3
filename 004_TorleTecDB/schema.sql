-- Schema of the TorleTec database (SQLite). Every table keeps an AUTOINCREMENT id, because the
-- DAOs read a new row's id back from sqlite_sequence. Linked play order (logo_warn, script):
-- play_index holds the next row's id (-1 at the tail), first_content 'Y' marks the head.

CREATE TABLE ad (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    ad_name TEXT NOT NULL,
    ad_image TEXT NOT NULL
);

CREATE TABLE firmware (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    firmware_num INTEGER NOT NULL,
    firmware_name TEXT NOT NULL
);

CREATE TABLE interrupt (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    interrupt_content TEXT
);

CREATE TABLE logo_warn (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    program TEXT NOT NULL,
    play_index INTEGER NOT NULL DEFAULT -1,
    content_type TEXT NOT NULL,
    content_text TEXT NOT NULL,
    content_image TEXT,
    first_content TEXT NOT NULL DEFAULT 'N'
);

-- Scan settings of a screen (screen_id is screen.screen_id).
CREATE TABLE lsc (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    screen_id INTEGER NOT NULL,
    scan_mode TEXT NOT NULL,
    scan_mode_num INTEGER NOT NULL,
    lsc_key TEXT NOT NULL,
    lsc_description TEXT NOT NULL
);

CREATE TABLE program (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    program_name TEXT NOT NULL
);

-- Synopsis of a program (program is program.id).
CREATE TABLE outline (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    program INTEGER NOT NULL,
    program_name TEXT NOT NULL,
    play_index INTEGER NOT NULL,
    content_type TEXT NOT NULL,
    content_text TEXT NOT NULL,
    content_image TEXT
);

-- Lines of a program (program is program.id), in linked play order.
CREATE TABLE script (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    program INTEGER NOT NULL,
    program_name TEXT NOT NULL,
    play_index INTEGER NOT NULL DEFAULT -1,
    content_type TEXT NOT NULL,
    content_text TEXT NOT NULL,
    content_image TEXT,
    first_content TEXT NOT NULL DEFAULT 'N'
);

-- A controller card. horizontal 0 is a landscape screen; main_card 'Y' marks the main card.
CREATE TABLE screen (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    screen_id INTEGER NOT NULL,
    name TEXT NOT NULL,
    width INTEGER NOT NULL,
    height INTEGER NOT NULL,
    horizontal INTEGER NOT NULL DEFAULT 0,
    main_card TEXT NOT NULL DEFAULT 'N',
    lib_encoding TEXT NOT NULL DEFAULT 'GB2312',
    lib_font_width INTEGER NOT NULL,
    lib_font_height INTEGER NOT NULL,
    lib_font_style TEXT NOT NULL
);

-- The views' id is the program's id (the DAOs filter them with "where id=:program").
CREATE VIEW program_outline_view AS
    SELECT p.id AS id, p.program_name AS program_name, o.play_index AS play_index,
           o.content_type AS content_type, o.content_text AS content_text, o.content_image AS content_image
    FROM program p JOIN outline o ON o.program = p.id;

CREATE VIEW program_script_view AS
    SELECT p.id AS id, p.program_name AS program_name, s.play_index AS play_index,
           s.content_type AS content_type, s.content_text AS content_text, s.content_image AS content_image
    FROM program p JOIN script s ON s.program = p.id;
