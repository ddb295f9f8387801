using System;
using System.Collections.Generic;
using talnoza.Misc;

namespace talnoza.SE.Admin.DB
{
    /// <summary>
    /// Static access point for the service settings. Each property looks up one fixed key and casts
    /// the stored object to the property type. A missing key raises an exception whose message
    /// names the key in brackets and says what the setting is for, so the message is the text to
    /// show an operator.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Getters check this flag before touching _configs. While it is false, every getter calls
        /// Load before its lookup.
        /// </summary>
        private static bool _loaded;
        /// <summary>
        /// Maps each setting key, as written in the configuration file, to its value already typed
        /// as string, int or bool. It is null until Load has run, which is why every getter calls
        /// Load before ContainsKey.
        /// </summary>
        private static Dictionary<String, Object> _configs;

        /// <summary>
        /// Regstring:  se_server_name
        /// Se requiere configurar: [se_server_name] Id de servidor        /// </summary>
        public static String var_se_server_name
        {
            get
            {
                // Load must run before the lookup because _configs is null until then, and
                // ContainsKey on null would throw NullReferenceException instead of the
                // descriptive error.
                if (!_loaded) Load();
                // ContainsKey separates "not configured" from other failures. A key that is
                // present with a null value passes this check, and the (String) cast then returns
                // null instead of throwing.
                if (_configs.ContainsKey("se_server_name"))
                    return (String)_configs["se_server_name"];
                else throw new System.Exception("Se requiere configurar: [se_server_name] Id de servidor");
            }
        }

        /// <summary>
        /// Regstring:  se_app_name
        /// Se requiere configurar: [se_app_name] Id Aplicación        /// </summary>
        public static String var_se_app_name
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("se_app_name"))
                    return (String)_configs["se_app_name"];
                else throw new System.Exception("Se requiere configurar: [se_app_name] Id Aplicación");
            }
        }

        /// <summary>
        /// Regstring:  se_import_tables
        /// Se requiere configurar: [se_import_tables] Tablas iniciales        /// </summary>
        public static String var_se_import_tables
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("se_import_tables"))
                    return (String)_configs["se_import_tables"];
                else throw new System.Exception("Se requiere configurar: [se_import_tables] Tablas iniciales");
            }
        }

        /// <summary>
        /// Regstring:  qname_epifania
        /// Se requiere configurar: [qname_epifania] Conexión a Epifanía        /// </summary>
        public static String var_qname_epifania
        {
            get
            {
                if (!_loaded) Load();
                // Two similar keys exist: "qname_epifania" here and "QNameEpifania" further down.
                // They are distinct lookups, and each must be present in the file for its own
                // getter.
                if (_configs.ContainsKey("qname_epifania"))
                    return (String)_configs["qname_epifania"];
                else throw new System.Exception("Se requiere configurar: [qname_epifania] Conexión a Epifanía");
            }
        }

        /// <summary>
        /// Regstring:  se_cnn_repo
        /// Se requiere configurar: [se_cnn_repo] Conexión al repositorio de conexiones        /// </summary>
        public static String var_se_cnn_repo
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("se_cnn_repo"))
                    return (String)_configs["se_cnn_repo"];
                else throw new System.Exception("Se requiere configurar: [se_cnn_repo] Conexión al repositorio de conexiones");
            }
        }

        /// <summary>
        /// Regstring:  se_cert_path
        /// Se requiere configurar: [se_cert_path] Ubicación de caché de certificados        /// </summary>
        public static String var_se_cert_path
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("se_cert_path"))
                    return (String)_configs["se_cert_path"];
                else throw new System.Exception("Se requiere configurar: [se_cert_path] Ubicación de caché de certificados");
            }
        }

        /// <summary>
        /// Regstring:  Ruta_dbAdmin_Exe
        /// Se requiere configurar: [Ruta_dbAdmin_Exe] Utilidad de mantenimiento de bases de datos        /// </summary>
        public static String var_Ruta_dbAdmin_Exe
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Ruta_dbAdmin_Exe"))
                    return (String)_configs["Ruta_dbAdmin_Exe"];
                else throw new System.Exception("Se requiere configurar: [Ruta_dbAdmin_Exe] Utilidad de mantenimiento de bases de datos");
            }
        }

        /// <summary>
        /// Regstring:  ID_Aplicacion
        /// Se requiere configurar: [ID_Aplicacion] Id de aplicación        /// </summary>
        public static String var_ID_Aplicacion
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("ID_Aplicacion"))
                    return (String)_configs["ID_Aplicacion"];
                else throw new System.Exception("Se requiere configurar: [ID_Aplicacion] Id de aplicación");
            }
        }

        /// <summary>
        /// Regstring:  PWD_App
        /// Se requiere configurar: [PWD_App] Contraseña de conexión        /// </summary>
        public static String var_PWD_App
        {
            get
            {
                if (!_loaded) Load();
                // Returned as stored; the getter does no decoding, so the file must hold the value
                // exactly as the connection expects it.
                if (_configs.ContainsKey("PWD_App"))
                    return (String)_configs["PWD_App"];
                else throw new System.Exception("Se requiere configurar: [PWD_App] Contraseña de conexión");
            }
        }

        /// <summary>
        /// Regstring:  ID_Servidor_Devkron
        /// Se requiere configurar: [ID_Servidor_Devkron] Identificación de servidor Devkron        /// </summary>
        public static String var_ID_Servidor_Devkron
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("ID_Servidor_Devkron"))
                    return (String)_configs["ID_Servidor_Devkron"];
                else throw new System.Exception("Se requiere configurar: [ID_Servidor_Devkron] Identificación de servidor Devkron");
            }
        }

        /// <summary>
        /// Regstring:  Motor_SQL
        /// Se requiere configurar: [Motor_SQL] Motor de base de datos        /// </summary>
        public static String var_Motor_SQL
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Motor_SQL"))
                    return (String)_configs["Motor_SQL"];
                else throw new System.Exception("Se requiere configurar: [Motor_SQL] Motor de base de datos");
            }
        }

        /// <summary>
        /// Regstring:  Carpeta_Diccionario_SQL
        /// Se requiere configurar: [Carpeta_Diccionario_SQL] Carpeta del diccionario de consultas SQL        /// </summary>
        public static String var_Carpeta_Diccionario_SQL
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Carpeta_Diccionario_SQL"))
                    return (String)_configs["Carpeta_Diccionario_SQL"];
                else throw new System.Exception("Se requiere configurar: [Carpeta_Diccionario_SQL] Carpeta del diccionario de consultas SQL");
            }
        }

        /// <summary>
        /// Regstring:  Ruta_Archivo_Diccionario_SQL
        /// Se requiere configurar: [Ruta_Archivo_Diccionario_SQL] Diccionario de consultas SQL        /// </summary>
        public static String var_Ruta_Archivo_Diccionario_SQL
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Ruta_Archivo_Diccionario_SQL"))
                    return (String)_configs["Ruta_Archivo_Diccionario_SQL"];
                else throw new System.Exception("Se requiere configurar: [Ruta_Archivo_Diccionario_SQL] Diccionario de consultas SQL");
            }
        }

        /// <summary>
        /// Regstring:  QName_Connections
        /// Se requiere configurar: [QName_Connections] Nombre cualificado de la conexión al administrador de conexiones        /// </summary>
        public static String var_QName_Connections
        {
            get
            {
                if (!_loaded) Load();
                // Distinct from se_cnn_repo; the two connection settings are separate keys.
                if (_configs.ContainsKey("QName_Connections"))
                    return (String)_configs["QName_Connections"];
                else throw new System.Exception("Se requiere configurar: [QName_Connections] Nombre cualificado de la conexión al administrador de conexiones");
            }
        }

        /// <summary>
        /// Regstring:  QName_template
        /// Se requiere configurar: [QName_template] Plantilla de nombre cualificado de cliente        /// </summary>
        public static String var_QName_template
        {
            get
            {
                if (!_loaded) Load();
                // Returned as raw template text; this getter does no substitution.
                if (_configs.ContainsKey("QName_template"))
                    return (String)_configs["QName_template"];
                else throw new System.Exception("Se requiere configurar: [QName_template] Plantilla de nombre cualificado de cliente");
            }
        }

        /// <summary>
        /// Regstring:  Descriptor_Creacion_BD
        /// Se requiere configurar: [Descriptor_Creacion_BD] Archivo de definición para creación de base de datos        /// </summary>
        public static String var_Descriptor_Creacion_BD
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Descriptor_Creacion_BD"))
                    return (String)_configs["Descriptor_Creacion_BD"];
                else throw new System.Exception("Se requiere configurar: [Descriptor_Creacion_BD] Archivo de definición para creación de base de datos");
            }
        }

        /// <summary>
        /// Regstring:  Descriptor_actualizacion_BD
        /// Se requiere configurar: [Descriptor_actualizacion_BD] Archivo de definición para actualización de base de datos        /// </summary>
        public static String var_Descriptor_actualizacion_BD
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Descriptor_actualizacion_BD"))
                    return (String)_configs["Descriptor_actualizacion_BD"];
                else throw new System.Exception("Se requiere configurar: [Descriptor_actualizacion_BD] Archivo de definición para actualización de base de datos");
            }
        }

        /// <summary>
        /// Regstring:  UbicacionLog
        /// Se requiere configurar: [UbicacionLog] Ubicación de archivos de registro de errores (log)        /// </summary>
        public static String var_UbicacionLog
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("UbicacionLog"))
                    return (String)_configs["UbicacionLog"];
                else throw new System.Exception("Se requiere configurar: [UbicacionLog] Ubicación de archivos de registro de errores (log)");
            }
        }

        /// <summary>
        /// Regstring:  Ruta_Programa_Sincronizacion
        /// Se requiere configurar: [Ruta_Programa_Sincronizacion] Ubicación del programa de sincronización de datos        /// </summary>
        public static String var_Ruta_Programa_Sincronizacion
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Ruta_Programa_Sincronizacion"))
                    return (String)_configs["Ruta_Programa_Sincronizacion"];
                else throw new System.Exception("Se requiere configurar: [Ruta_Programa_Sincronizacion] Ubicación del programa de sincronización de datos");
            }
        }

        /// <summary>
        /// Regstring:  Ruta_Descargas
        /// Se requiere configurar: [Ruta_Descargas] Ubicación de archivos para descargar        /// </summary>
        public static String var_Ruta_Descargas
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Ruta_Descargas"))
                    return (String)_configs["Ruta_Descargas"];
                else throw new System.Exception("Se requiere configurar: [Ruta_Descargas] Ubicación de archivos para descargar");
            }
        }

        /// <summary>
        /// Regstring:  TimbresCortesia
        /// Se requiere configurar: [TimbresCortesia] Cantidad de timbres CFDI de regalo al crear una nueva base de datos        /// </summary>
        public static int var_TimbresCortesia
        {
            get
            {
                // Same load-then-lookup pattern as the string settings, but this value is unboxed
                // with (int). The stored object must be a boxed Int32: a string such as "10", a
                // long or a decimal throws InvalidCastException, and a null entry throws
                // NullReferenceException instead of the "Se requiere configurar" message.
                if (!_loaded) Load();
                // The key is present, so any cast failure here is a type problem in the file, not
                // a missing setting.
                if (_configs.ContainsKey("TimbresCortesia"))
                    return (int)_configs["TimbresCortesia"];
                else throw new System.Exception("Se requiere configurar: [TimbresCortesia] Cantidad de timbres CFDI de regalo al crear una nueva base de datos");
            }
        }

        /// <summary>
        /// Regstring:  QNameEpifania
        /// Se requiere configurar: [QNameEpifania] Nombre cualificado para la base de datos de Epifanía        /// </summary>
        public static String var_QNameEpifania
        {
            get
            {
                if (!_loaded) Load();
                // Distinct from "qname_epifania" above. The keys differ in case and underscore,
                // and each is looked up on its own.
                if (_configs.ContainsKey("QNameEpifania"))
                    return (String)_configs["QNameEpifania"];
                else throw new System.Exception("Se requiere configurar: [QNameEpifania] Nombre cualificado para la base de datos de Epifanía");
            }
        }

        /// <summary>
        /// Regstring:  UbicacionStatusTareas
        /// Se requiere configurar: [UbicacionStatusTareas] Ubicación de archivos de información de estado de tareas        /// </summary>
        public static String var_UbicacionStatusTareas
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("UbicacionStatusTareas"))
                    return (String)_configs["UbicacionStatusTareas"];
                else throw new System.Exception("Se requiere configurar: [UbicacionStatusTareas] Ubicación de archivos de información de estado de tareas");
            }
        }

        /// <summary>
        /// Regstring:  EpifaniaCnnStr
        /// Se requiere configurar: [EpifaniaCnnStr] Cadena de conexión a la base de datos Epifanía        /// </summary>
        public static String var_EpifaniaCnnStr
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("EpifaniaCnnStr"))
                    return (String)_configs["EpifaniaCnnStr"];
                else throw new System.Exception("Se requiere configurar: [EpifaniaCnnStr] Cadena de conexión a la base de datos Epifanía");
            }
        }

        /// <summary>
        /// Regstring:  EpifaniaPefilesCnnStr
        /// Se requiere configurar: [EpifaniaPefilesCnnStr] Cadena de conexión a Epifania_Pefiles        /// </summary>
        public static String var_EpifaniaPefilesCnnStr
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("EpifaniaPefilesCnnStr"))
                    return (String)_configs["EpifaniaPefilesCnnStr"];
                else throw new System.Exception("Se requiere configurar: [EpifaniaPefilesCnnStr] Cadena de conexión a Epifania_Pefiles");
            }
        }

        /// <summary>
        /// Regstring:  url_webshell
        /// Se requiere configurar: [url_webshell] URL de interfaz de servicios de procesamiento        /// </summary>
        public static String var_url_webshell
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("url_webshell"))
                    return (String)_configs["url_webshell"];
                else throw new System.Exception("Se requiere configurar: [url_webshell] URL de interfaz de servicios de procesamiento");
            }
        }

        /// <summary>
        /// Regstring:  remote_cmd_create
        /// Se requiere configurar: [remote_cmd_create] Ubicación del programa de creación        /// </summary>
        public static String var_remote_cmd_create
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("remote_cmd_create"))
                    return (String)_configs["remote_cmd_create"];
                else throw new System.Exception("Se requiere configurar: [remote_cmd_create] Ubicación del programa de creación");
            }
        }

        /// <summary>
        /// Regstring:  remote_cmd_result_dir
        /// Se requiere configurar: [remote_cmd_result_dir] Ubicación de resultados        /// </summary>
        public static String var_remote_cmd_result_dir
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("remote_cmd_result_dir"))
                    return (String)_configs["remote_cmd_result_dir"];
                else throw new System.Exception("Se requiere configurar: [remote_cmd_result_dir] Ubicación de resultados");
            }
        }

        /// <summary>
        /// Regstring:  marca_logo
        /// Se requiere configurar: [marca_logo] Marca para logotipo        /// </summary>
        public static String var_marca_logo
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("marca_logo"))
                    return (String)_configs["marca_logo"];
                else throw new System.Exception("Se requiere configurar: [marca_logo] Marca para logotipo");
            }
        }

        /// <summary>
        /// Regstring:  marca_numero_letras
        /// Se requiere configurar: [marca_numero_letras] Marca para parte entera en letras        /// </summary>
        public static String var_marca_numero_letras
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("marca_numero_letras"))
                    return (String)_configs["marca_numero_letras"];
                else throw new System.Exception("Se requiere configurar: [marca_numero_letras] Marca para parte entera en letras");
            }
        }

        /// <summary>
        /// Regstring:  marca_fraccion_letras
        /// Se requiere configurar: [marca_fraccion_letras] Marca para fracción en letras        /// </summary>
        public static String var_marca_fraccion_letras
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("marca_fraccion_letras"))
                    return (String)_configs["marca_fraccion_letras"];
                else throw new System.Exception("Se requiere configurar: [marca_fraccion_letras] Marca para fracción en letras");
            }
        }

        /// <summary>
        /// Regstring:  logo_predeterminado
        /// Se requiere configurar: [logo_predeterminado] Archivo de logo predeterminado        /// </summary>
        public static String var_logo_predeterminado
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("logo_predeterminado"))
                    return (String)_configs["logo_predeterminado"];
                else throw new System.Exception("Se requiere configurar: [logo_predeterminado] Archivo de logo predeterminado");
            }
        }

        /// <summary>
        /// Regstring:  predemi_cfdi3.2
        /// Se requiere configurar: [predemi_cfdi3.2] Plantilla CFDI 3.2        /// </summary>
        public static String var_predemi_cfdi3_2
        {
            get
            {
                if (!_loaded) Load();
                // The key keeps the dot from the configuration file ("predemi_cfdi3.2"). The
                // property name uses an underscore only because C# identifiers cannot contain a
                // dot, so renaming the key to match the property breaks the lookup.
                if (_configs.ContainsKey("predemi_cfdi3.2"))
                    return (String)_configs["predemi_cfdi3.2"];
                else throw new System.Exception("Se requiere configurar: [predemi_cfdi3.2] Plantilla CFDI 3.2");
            }
        }

        /// <summary>
        /// Regstring:  predemi_cfdi3.3
        /// Se requiere configurar: [predemi_cfdi3.3] Plantilla CFDI 3.3        /// </summary>
        public static String var_predemi_cfdi3_3
        {
            get
            {
                if (!_loaded) Load();
                // Key "predemi_cfdi3.3" keeps its dot; the property name var_predemi_cfdi3_3
                // differs only because of identifier rules.
                if (_configs.ContainsKey("predemi_cfdi3.3"))
                    return (String)_configs["predemi_cfdi3.3"];
                else throw new System.Exception("Se requiere configurar: [predemi_cfdi3.3] Plantilla CFDI 3.3");
            }
        }

        /// <summary>
        /// Regstring:  predemi_cfdi3.3_pago
        /// Se requiere configurar: [predemi_cfdi3.3_pago] Plantilla CFDI 3.3 (complemento de pago)        /// </summary>
        public static String var_predemi_cfdi3_3_pago
        {
            get
            {
                if (!_loaded) Load();
                // Key "predemi_cfdi3.3_pago" mixes a dot and an underscore. Only the dot became an
                // underscore in the property name, so both forms must stay as they are.
                if (_configs.ContainsKey("predemi_cfdi3.3_pago"))
                    return (String)_configs["predemi_cfdi3.3_pago"];
                else throw new System.Exception("Se requiere configurar: [predemi_cfdi3.3_pago] Plantilla CFDI 3.3 (complemento de pago)");
            }
        }

        /// <summary>
        /// Regstring:  predemi_cr1.0
        /// Se requiere configurar: [predemi_cr1.0] Plantilla Constancia de retención        /// </summary>
        public static String var_predemi_cr1_0
        {
            get
            {
                if (!_loaded) Load();
                // Key "predemi_cr1.0" keeps its dot; only the property name replaces it with an
                // underscore.
                if (_configs.ContainsKey("predemi_cr1.0"))
                    return (String)_configs["predemi_cr1.0"];
                else throw new System.Exception("Se requiere configurar: [predemi_cr1.0] Plantilla Constancia de retención");
            }
        }

        /// <summary>
        /// Regstring:  predrec_cfdi3.2
        /// Se requiere configurar: [predrec_cfdi3.2] Plantilla CFDI 3.2        /// </summary>
        public static String var_predrec_cfdi3_2
        {
            get
            {
                if (!_loaded) Load();
                // Same template text as predemi_cfdi3.2 in the message, but a separate key
                // ("predrec_" prefix), so the two settings are configured independently.
                if (_configs.ContainsKey("predrec_cfdi3.2"))
                    return (String)_configs["predrec_cfdi3.2"];
                else throw new System.Exception("Se requiere configurar: [predrec_cfdi3.2] Plantilla CFDI 3.2");
            }
        }

        /// <summary>
        /// Regstring:  predrec_cfdi3.3
        /// Se requiere configurar: [predrec_cfdi3.3] Plantilla CFDI 3.3        /// </summary>
        public static String var_predrec_cfdi3_3
        {
            get
            {
                if (!_loaded) Load();
                // Key "predrec_cfdi3.3" is independent of "predemi_cfdi3.3" although the error
                // messages read the same; the key in brackets is what tells them apart.
                if (_configs.ContainsKey("predrec_cfdi3.3"))
                    return (String)_configs["predrec_cfdi3.3"];
                else throw new System.Exception("Se requiere configurar: [predrec_cfdi3.3] Plantilla CFDI 3.3");
            }
        }

        /// <summary>
        /// Regstring:  predrec_cfdi3.3_pago
        /// Se requiere configurar: [predrec_cfdi3.3_pago] Plantilla CFDI 3.3 (complemento de pago)        /// </summary>
        public static String var_predrec_cfdi3_3_pago
        {
            get
            {
                if (!_loaded) Load();
                // Key "predrec_cfdi3.3_pago" keeps the dot; the property replaces only the dot
                // with an underscore.
                if (_configs.ContainsKey("predrec_cfdi3.3_pago"))
                    return (String)_configs["predrec_cfdi3.3_pago"];
                else throw new System.Exception("Se requiere configurar: [predrec_cfdi3.3_pago] Plantilla CFDI 3.3 (complemento de pago)");
            }
        }

        /// <summary>
        /// Regstring:  predrec_cr1.0
        /// Se requiere configurar: [predrec_cr1.0] Plantilla Constancia de retención        /// </summary>
        public static String var_predrec_cr1_0
        {
            get
            {
                if (!_loaded) Load();
                // Key "predrec_cr1.0" keeps the dot; the property replaces it with an underscore.
                if (_configs.ContainsKey("predrec_cr1.0"))
                    return (String)_configs["predrec_cr1.0"];
                else throw new System.Exception("Se requiere configurar: [predrec_cr1.0] Plantilla Constancia de retención");
            }
        }

        /// <summary>
        /// Regstring:  NombreRemitenteFacturas
        /// Se requiere configurar: [NombreRemitenteFacturas] Nombre del remitente de correo        /// </summary>
        public static String var_NombreRemitenteFacturas
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("NombreRemitenteFacturas"))
                    return (String)_configs["NombreRemitenteFacturas"];
                else throw new System.Exception("Se requiere configurar: [NombreRemitenteFacturas] Nombre del remitente de correo");
            }
        }

        /// <summary>
        /// Regstring:  correo_puerto
        /// Se requiere configurar: [correo_puerto] Puerto de conexión        /// </summary>
        public static int var_correo_puerto
        {
            get
            {
                // Unboxed with (int) like TimbresCortesia, so the file must yield an Int32 here. A
                // port such as 587 stored as text fails with InvalidCastException, not with the
                // missing-setting message.
                if (!_loaded) Load();
                if (_configs.ContainsKey("correo_puerto"))
                    return (int)_configs["correo_puerto"];
                else throw new System.Exception("Se requiere configurar: [correo_puerto] Puerto de conexión");
            }
        }

        /// <summary>
        /// Regstring:  correo_usuario
        /// Se requiere configurar: [correo_usuario] Id de usuario del servicio de correo        /// </summary>
        public static String var_correo_usuario
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("correo_usuario"))
                    return (String)_configs["correo_usuario"];
                else throw new System.Exception("Se requiere configurar: [correo_usuario] Id de usuario del servicio de correo");
            }
        }

        /// <summary>
        /// Regstring:  correo_pwd
        /// Se requiere configurar: [correo_pwd] Contraseña del usuario de correo electrónico        /// </summary>
        public static String var_correo_pwd
        {
            get
            {
                if (!_loaded) Load();
                // Returned exactly as stored, with no transformation.
                if (_configs.ContainsKey("correo_pwd"))
                    return (String)_configs["correo_pwd"];
                else throw new System.Exception("Se requiere configurar: [correo_pwd] Contraseña del usuario de correo electrónico");
            }
        }

        /// <summary>
        /// Regstring:  Correo_ServidorSMTP
        /// Se requiere configurar: [Correo_ServidorSMTP] Servidor SMTP        /// </summary>
        public static String var_Correo_ServidorSMTP
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Correo_ServidorSMTP"))
                    return (String)_configs["Correo_ServidorSMTP"];
                else throw new System.Exception("Se requiere configurar: [Correo_ServidorSMTP] Servidor SMTP");
            }
        }

        /// <summary>
        /// Regstring:  Correo_Remitente
        /// Se requiere configurar: [Correo_Remitente] Dirección de correo del remitente        /// </summary>
        public static String var_Correo_Remitente
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("Correo_Remitente"))
                    return (String)_configs["Correo_Remitente"];
                else throw new System.Exception("Se requiere configurar: [Correo_Remitente] Dirección de correo del remitente");
            }
        }

        /// <summary>
        /// Regstring:  NombreRemitenteGeneral
        /// Se requiere configurar: [NombreRemitenteGeneral] Nombre de remitente en general        /// </summary>
        public static String var_NombreRemitenteGeneral
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("NombreRemitenteGeneral"))
                    return (String)_configs["NombreRemitenteGeneral"];
                else throw new System.Exception("Se requiere configurar: [NombreRemitenteGeneral] Nombre de remitente en general");
            }
        }

        /// <summary>
        /// Regstring:  Correo_UsarSSL
        /// Se requiere configurar: [Correo_UsarSSL] Usar cifrado SSL        /// </summary>
        public static bool var_Correo_UsarSSL
        {
            get
            {
                // Unboxed with (bool), so the stored object must be a boxed Boolean. Text such as
                // "true" or a 0/1 number throws InvalidCastException, and a null entry throws
                // NullReferenceException.
                if (!_loaded) Load();
                if (_configs.ContainsKey("Correo_UsarSSL"))
                    return (bool)_configs["Correo_UsarSSL"];
                else throw new System.Exception("Se requiere configurar: [Correo_UsarSSL] Usar cifrado SSL");
            }
        }

        /// <summary>
        /// Regstring:  PlantillaCorreoPerfil
        /// Se requiere configurar: [PlantillaCorreoPerfil] Plantilla de correo electrónico para Nuevo perfil        /// </summary>
        public static String var_PlantillaCorreoPerfil
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("PlantillaCorreoPerfil"))
                    return (String)_configs["PlantillaCorreoPerfil"];
                else throw new System.Exception("Se requiere configurar: [PlantillaCorreoPerfil] Plantilla de correo electrónico para Nuevo perfil");
            }
        }

        /// <summary>
        /// Regstring:  PlantillaCorreoCliente
        /// Se requiere configurar: [PlantillaCorreoCliente] Plantilla de Correo para nuevo cliente        /// </summary>
        public static String var_PlantillaCorreoCliente
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("PlantillaCorreoCliente"))
                    return (String)_configs["PlantillaCorreoCliente"];
                else throw new System.Exception("Se requiere configurar: [PlantillaCorreoCliente] Plantilla de Correo para nuevo cliente");
            }
        }

        /// <summary>
        /// Regstring:  UbicacionEntradaArchivos
        /// Se requiere configurar: [UbicacionEntradaArchivos] Ubicación de recepción de archivos        /// </summary>
        public static String var_UbicacionEntradaArchivos
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("UbicacionEntradaArchivos"))
                    return (String)_configs["UbicacionEntradaArchivos"];
                else throw new System.Exception("Se requiere configurar: [UbicacionEntradaArchivos] Ubicación de recepción de archivos");
            }
        }

        /// <summary>
        /// Regstring:  NIC_Talnoza
        /// Se requiere configurar: [NIC_Talnoza] NIC de Talnoza        /// </summary>
        public static String var_NIC_Talnoza
        {
            get
            {
                if (!_loaded) Load();
                if (_configs.ContainsKey("NIC_Talnoza"))
                    return (String)_configs["NIC_Talnoza"];
                else throw new System.Exception("Se requiere configurar: [NIC_Talnoza] NIC de Talnoza");
            }
        }

        /// <summary>
        /// Regstring:  LicenciaAPI
        /// Se requiere configurar: [LicenciaAPI] Licencia del API de formación y sellado CFDI de Talnoza        /// </summary>
        public static String var_LicenciaAPI
        {
            get
            {
                if (!_loaded) Load();
                // Returned as stored. The descriptive exception is the only check made; an empty
                // value passes.
                if (_configs.ContainsKey("LicenciaAPI"))
                    return (String)_configs["LicenciaAPI"];
                else throw new System.Exception("Se requiere configurar: [LicenciaAPI] Licencia del API de formación y sellado CFDI de Talnoza");
            }
        }

        /// <summary>
        /// Regstring:  RutaXSLT
        /// Se requiere configurar: [RutaXSLT] Ubicación del XSLT del SAT para cadena original        /// </summary>
        public static String var_RutaXSLT
        {
            get
            {
                if (!_loaded) Load();
                // RutaXSLT and RutaXSLT3_2 are separate keys; having one configured does not
                // satisfy the other.
                if (_configs.ContainsKey("RutaXSLT"))
                    return (String)_configs["RutaXSLT"];
                else throw new System.Exception("Se requiere configurar: [RutaXSLT] Ubicación del XSLT del SAT para cadena original");
            }
        }

        /// <summary>
        /// Regstring:  RutaXSLT3_2
        /// Se requiere configurar: [RutaXSLT3_2] XSLT Cadena original 3.2        /// </summary>
        public static String var_RutaXSLT3_2
        {
            get
            {
                if (!_loaded) Load();
                // Here the key itself is "RutaXSLT3_2" with an underscore, unlike the
                // "predemi_cfdi3.2" style keys, so the file must use the underscore form.
                if (_configs.ContainsKey("RutaXSLT3_2"))
                    return (String)_configs["RutaXSLT3_2"];
                else throw new System.Exception("Se requiere configurar: [RutaXSLT3_2] XSLT Cadena original 3.2");
            }
        }

        /// <summary>
        /// Fills _configs from the configuration file. It is public, so callers can force a fresh
        /// read; the getters also call it when _loaded is false.
        /// </summary>
        public static void Load()
        {

            // The dictionary comes whole from Tools.getConfig for the file "serie.e.config", and
            // each call replaces the reference held in _configs. Every getter reads through this
            // field, so a value seen by one getter may come from a different load than a value
            // seen by another.
            _configs = Tools.getConfig("serie.e.config");
            
            
        }
    }
}
