-- Tables, vues et règles dont les jobs ont besoin, dans leur forme la plus simple (clé primaire no_<table>).

-- norteRo.Metier : import
CREATE TABLE ref_mapping (
    no_ref_mapping bigserial PRIMARY KEY,
    no_param_referencier bigint,
    code_mapping text,
    typemapping integer,
    no_aucun bigint, no_categorie1 bigint, no_categorie2 bigint, no_categorie3 bigint, no_categorie4 bigint,
    no_niveau1 bigint, no_niveau2 bigint, no_niveau3 bigint, no_niveau4 bigint, no_marque bigint,
    no_fournisseur bigint, no_magasin bigint, no_classification bigint, no_saison bigint, no_collection bigint,
    no_grille_taille bigint, no_pays bigint,
    quarantaine smallint NOT NULL DEFAULT 0
);

CREATE TABLE param_referencier (
    no_param_referencier bigserial PRIMARY KEY,
    no_fournisseur bigint,
    no_mappage_referencier bigint,
    donneexml text,
    libelle text
);

-- norteRo.Metier : mouvements
CREATE TABLE article (
    no_article bigserial PRIMARY KEY,
    no_critmod bigint,
    no_dispotaille bigint,
    ordre integer
);

CREATE TABLE entcde (
    no_entcde bigserial PRIMARY KEY,
    no_magasin bigint,
    tag text
);

CREATE TABLE entmvt (
    no_entmvt bigserial PRIMARY KEY,
    flag_type integer NOT NULL DEFAULT 0,
    maj integer NOT NULL DEFAULT 0,
    annulation boolean NOT NULL DEFAULT false,
    maj_pv boolean,
    libelle text,
    coef_pa numeric,
    date_valeur timestamp,
    no_collection bigint,
    qte numeric,
    politique_saisie integer,
    politique_prix_cession integer,
    politique_prix_boutique integer,
    auto_coef boolean,
    reliquat boolean,
    date_validite timestamp
);

CREATE TABLE cdemvt (
    no_cdemvt bigserial PRIMARY KEY,
    no_entmvt bigint REFERENCES entmvt ON DELETE CASCADE,
    no_entcde bigint
);

CREATE TABLE mvtmagasin (
    no_mvtmagasin bigserial PRIMARY KEY,
    no_entmvt bigint REFERENCES entmvt ON DELETE CASCADE,
    no_magasin bigint,
    emission boolean,
    tag text,
    coef_pa numeric,
    no_mvtmagasinlien bigint
);

CREATE TABLE ligmvt (
    no_ligmvt bigserial PRIMARY KEY,
    no_entmvt bigint REFERENCES entmvt ON DELETE CASCADE,
    no_critmod bigint,
    no_magasin_e bigint,
    no_magasin_r bigint,
    no_ligmvtlien bigint
);

CREATE TABLE detmvt (
    no_detmvt bigserial PRIMARY KEY,
    no_ligmvt bigint REFERENCES ligmvt ON DELETE CASCADE,
    no_article bigint,
    ordre integer,
    qte numeric,
    pa numeric,
    pa_hc numeric
);

CREATE TABLE valorisation (
    no_valorisation bigserial PRIMARY KEY,
    no_profil bigint,
    no_critmod bigint,
    no_dispotaille bigint,
    pa numeric,
    pcf numeric
);

CREATE TABLE valorisationlien (
    no_valorisationlien bigserial PRIMARY KEY,
    no_valorisation bigint REFERENCES valorisation ON DELETE CASCADE,
    no_ligmvt bigint,
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Profils, magasins et vendeurs. Magasins et vendeurs prennent leur numéro dans une même séquence :
-- la source "Objectifs" les désigne tous deux par ce numéro (NoEntite).
CREATE TABLE profil (
    no_profil bigserial PRIMARY KEY,
    utilisateur text UNIQUE,
    icone text,
    email text,
    tel text,
    poste text,
    no_magasin bigint
);

-- Le profil sous lequel l'hôte se connecte (stubs/Host/App.config, réglage Profil)
INSERT INTO profil (utilisateur) VALUES ('admin');

CREATE SEQUENCE entite_seq;

CREATE TABLE groupe_coherent (
    no_groupe_coherent bigserial PRIMARY KEY,
    nom text
);

CREATE TABLE magasin (
    no_magasin bigint PRIMARY KEY DEFAULT nextval('entite_seq'),
    nom text NOT NULL DEFAULT '',
    adresse1 text, adresse2 text, adresse3 text, code_postal text, ville text, no_pays bigint,
    virtuel boolean NOT NULL DEFAULT false,
    no_magasin_virtuel bigint,
    no_groupe_coherent bigint
);

CREATE TABLE vendeur (
    no_vendeur bigint PRIMARY KEY DEFAULT nextval('entite_seq'),
    nom text NOT NULL DEFAULT '',
    no_magasin bigint
);

-- Objectif
CREATE TABLE objectif (
    no_objectif bigserial PRIMARY KEY,
    no_magasin bigint,
    date_vte date,
    ca_prev numeric
);

CREATE TABLE objectifs_vendeur (
    no_objectifs_vendeur bigserial PRIMARY KEY,
    no_vendeur bigint,
    date_vte date,
    ca_prev numeric
);

-- Les ventes (documents du front office), par magasin et vendeur
CREATE TABLE fo_doc (
    no_fo_doc bigserial PRIMARY KEY,
    no_magasin bigint,
    no_vendeur bigint,
    date_doc timestamp,
    montant numeric
);

-- Objectif et réalisé d'une entité (magasin ou vendeur) pour un jour ; DescriptionObjectif en donne le type
CREATE VIEW objectifs AS
SELECT j.no_magasin::text AS noentite, j.jour,
       COALESCE((SELECT sum(ca_prev) FROM objectif o WHERE o.no_magasin = j.no_magasin AND o.date_vte = j.jour), 0) AS objectify,
       COALESCE((SELECT sum(montant) FROM fo_doc f WHERE f.no_magasin = j.no_magasin AND f.date_doc::date = j.jour), 0) AS objectify1,
       true AS ecriturepossible, 'Magasin'::text AS descriptionobjectif
FROM (SELECT no_magasin, date_vte AS jour FROM objectif UNION SELECT no_magasin, date_doc::date FROM fo_doc) j
UNION ALL
SELECT j.no_vendeur::text, j.jour,
       COALESCE((SELECT sum(ca_prev) FROM objectifs_vendeur o WHERE o.no_vendeur = j.no_vendeur AND o.date_vte = j.jour), 0),
       COALESCE((SELECT sum(montant) FROM fo_doc f WHERE f.no_vendeur = j.no_vendeur AND f.date_doc::date = j.jour), 0),
       true, 'Vendeur'::text
FROM (SELECT no_vendeur, date_vte AS jour FROM objectifs_vendeur UNION SELECT no_vendeur, date_doc::date FROM fo_doc WHERE no_vendeur IS NOT NULL) j;

CREATE RULE objectifs_delete AS ON DELETE TO objectifs DO INSTEAD (
    DELETE FROM objectif WHERE no_magasin::text = OLD.noentite AND date_vte = OLD.jour;
    DELETE FROM objectifs_vendeur WHERE no_vendeur::text = OLD.noentite AND date_vte = OLD.jour
);

-- IMailer : messages, une copie par profil et dossier, pièces jointes en blocs
CREATE TABLE imessage (
    no_imessage bigserial PRIMARY KEY,
    subject text,
    fromname text,
    message text,
    smallbody text,
    tonames text,
    priority integer,
    dateposted timestamp,
    havepj integer NOT NULL DEFAULT 0
);

CREATE TABLE imessageprofil (
    no_imessageprofil bigserial PRIMARY KEY,
    no_imessage bigint REFERENCES imessage ON DELETE CASCADE,
    no_profil bigint,
    directory text,
    shown integer NOT NULL DEFAULT 0,
    date_modified timestamp
);

CREATE TABLE piece_jointe (
    no_piece_jointe bigserial PRIMARY KEY,
    no_imessage bigint REFERENCES imessage ON DELETE CASCADE,
    nom text,
    taille bigint,
    total_block integer
);

CREATE TABLE piece_jointe_data (
    no_piece_jointe_data bigserial PRIMARY KEY,
    no_piece_jointe bigint REFERENCES piece_jointe ON DELETE CASCADE,
    ordre integer,
    data bytea
);

-- Groupes de profils : notifications système (SYSTEME, un par TypeInfoSyst) et listes de diffusion d'un profil (LISTE)
CREATE TABLE groupe_profil (
    no_groupe_profil bigserial PRIMARY KEY,
    nom text,
    type text,
    no_profil bigint
);

CREATE TABLE groupe_profil_composition (
    no_groupe_profil_composition bigserial PRIMARY KEY,
    no_groupe_profil bigint REFERENCES groupe_profil ON DELETE CASCADE,
    no_profil bigint,
    actif boolean NOT NULL DEFAULT true
);

INSERT INTO groupe_profil (nom, type) VALUES ('AlerteStock', 'SYSTEME'), ('Synchronisation', 'SYSTEME'), ('MiseAJour', 'SYSTEME');

-- L'annuaire : clients, fournisseurs et leurs contacts
CREATE TABLE pays (
    no_pays bigserial PRIMARY KEY,
    pays text,
    province text
);

CREATE TABLE adresses (
    no_adresses bigserial PRIMARY KEY,
    raisonsociale text, adresse1 text, adresse2 text, adresse3 text, code_postal text, ville text,
    no_pays bigint
);

CREATE TABLE familleclient (
    no_familleclient bigserial PRIMARY KEY,
    no_adresses bigint
);

CREATE TABLE membre (
    no_membre bigserial PRIMARY KEY,
    nom text, prenom text, ident text, mail text, tel1 text, tel2 text,
    no_familleclient bigint
);

CREATE TABLE fournisseur (
    no_fournisseur bigserial PRIMARY KEY,
    nom text, mail_sc text, mail_sl text, mail_su text, tel1 text, tel2 text, fax text,
    adresse1 text, adresse2 text, adresse3 text, code_postal text, ville text, no_pays bigint
);

CREATE TABLE contactfournisseur (
    no_contactfournisseur bigserial PRIMARY KEY,
    no_fournisseur bigint,
    nom text, prenom text, mail1 text, mail2 text, tel1 text, tel2 text, fax text,
    adresse1 text, adresse2 text, adresse3 text, code_postal text, ville text, no_pays bigint
);
