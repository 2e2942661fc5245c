fx_version 'cerulean'
game 'gta5'
version '1.0'

server_script 'FenreRa.net.dll'
client_script 'FenreRaClient.net.dll'

files {
    'settings.ini',
    'Newtonsoft.Json.dll',
    'INIFileParser.dll',
    'MenuAPI.dll',
    'TelleRen.Utilities.Client.dll'
}
