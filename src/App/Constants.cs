/*
 * Holds compile-time constants: small integers named after their values, twelve colour strings,
 * one marker string and 434 uppercase name strings. Because they are const, each value is copied
 * into the calling code when that code is compiled. Changing a value here therefore takes effect
 * only after every assembly that uses it is rebuilt.
 */
namespace App {
  /// <summary>
  /// The class holds no state or methods, and const members are implicitly static, so callers reach
  /// them as Constants.Name without making an instance.
  /// </summary>
  public class Constants {
    /// <summary>
    /// Each integer's name spells out its value. Changing a value without renaming the constant
    /// would make every call site read wrongly.
    /// </summary>
    public const int ThreeValue = 3;
    public const int OneValue = 1;
    public const int TwoValue = 2;
    public const int TenValue = 10;
    public const int TwentyValue = 20;
    /// <summary>
    /// The integer constants are not listed in numeric order, and one of them appears further down
    /// after the colours.
    /// </summary>
    public const int TwoHundredOneValue = 201;
    /// <summary>
    /// This equals ten to the sixth power, written without digit separators.
    /// </summary>
    public const int MillionValue = 1000000;
    public const int TwoThousandFiveHundredFiftyOneValue = 2551;
    /// <summary>
    /// Each colour string is a '#' followed by eight hex digits, and the first pair is FF in all
    /// twelve. In the #AARRGGBB form, that leading pair is the alpha channel, so every colour is
    /// fully opaque.
    /// </summary>
    public const string ColorCode01 = "#FF8f3627";
    public const string ColorCode02 = "#FF5a641e";
    public const string ColorCode03 = "#FF501e50";
    /// <summary>
    /// From this entry on, the hex letters are uppercase, while the three before it use lowercase.
    /// </summary>
    public const string ColorCode04 = "#FF03384C";
    public const string ColorCode05 = "#FFA25A4E";
    public const string ColorCode06 = "#FF722B1F";
    public const string ColorCode07 = "#FF777F47";
    public const string ColorCode08 = "#FF485018";
    public const string ColorCode09 = "#FF6C456C";
    public const string ColorCode10 = "#FF401840";
    public const string ColorCode11 = "#FF3E768A";
    public const string ColorCode12 = "#FF0D4A61";
    /// <summary>
    /// This integer is placed here, between the colours and the strings, rather than with the other
    /// integers.
    /// </summary>
    public const int TwentyFiveValue = 25;
    /// <summary>
    /// This is a literal marker wrapped in '#' characters on both ends. It is not one of the colour
    /// strings, although it also starts with '#'.
    /// </summary>
    public const string ChangePasswordMarker = "#changepassword#";
    /// <summary>
    /// The name entries are numbered 001 through 434 without gaps. The number is only part of the
    /// identifier and does not index any array or collection.
    /// </summary>
    public const string NameEntry001 = "DENNIS";
    public const string NameEntry002 = "MARKUS";
    public const string NameEntry003 = "AARON";
    public const string NameEntry004 = "CAITLIN";
    public const string NameEntry005 = "CAITLYN";
    public const string NameEntry006 = "CALANDRA";
    public const string NameEntry007 = "CALEB";
    public const string NameEntry008 = "CALISTA";
    public const string NameEntry009 = "CALLIE";
    public const string NameEntry010 = "DACIA";
    public const string NameEntry011 = "EARL";
    public const string NameEntry012 = "GABRIEL";
    public const string NameEntry013 = "SUBSUB";
    public const string NameEntry014 = "GABRIELA";
    public const string NameEntry015 = "GABRIELE";
    public const string NameEntry016 = "JA";
    public const string NameEntry017 = "JACALYN";
    public const string NameEntry018 = "LACEY";
    public const string NameEntry019 = "LACHELLE";
    public const string NameEntry020 = "LACI";
    public const string NameEntry021 = "LACIE";
    public const string NameEntry022 = "MA";
    public const string NameEntry023 = "MABEL";
    public const string NameEntry024 = "MABELLE";
    public const string NameEntry025 = "MABLE";
    public const string NameEntry026 = "MAC";
    public const string NameEntry027 = "MACHELLE";
    public const string NameEntry028 = "NA";
    public const string NameEntry029 = "NADA";
    public const string NameEntry030 = "NADENE";
    public const string NameEntry031 = "PA";
    public const string NameEntry032 = "QIANA";
    public const string NameEntry033 = "RACHAEL";
    public const string NameEntry034 = "SABINA";
    public const string NameEntry035 = "SABINE";
    public const string NameEntry036 = "SABRA";
    public const string NameEntry037 = "SABRINA";
    public const string NameEntry038 = "SACHA";
    public const string NameEntry039 = "WADE";
    public const string NameEntry040 = "IAN";
    public const string NameEntry041 = "LACRESHA";
    public const string NameEntry042 = "LACY";
    public const string NameEntry043 = "LADAWN";
    public const string NameEntry044 = "LADONNA";
    public const string NameEntry045 = "MACIE";
    public const string NameEntry046 = "MACK";
    public const string NameEntry047 = "SACHIKO";
    public const string NameEntry048 = "SADE";
    public const string NameEntry049 = "ABBEY";
    public const string NameEntry050 = "ABBIE";
    public const string NameEntry051 = "ABBY";
    public const string NameEntry052 = "ATTIE";
    public const string NameEntry053 = "ATTLIE";
    public const string NameEntry054 = "BABARA";
    public const string NameEntry055 = "BABETTE";
    public const string NameEntry056 = "BAILEY";
    public const string NameEntry057 = "BAMBI";
    public const string NameEntry058 = "BAO";
    public const string NameEntry059 = "BARABARA";
    public const string NameEntry060 = "BARB";
    public const string NameEntry061 = "BARBAR";
    public const string NameEntry062 = "BARBARA";
    public const string NameEntry063 = "BARBERA";
    public const string NameEntry064 = "BARBIE";
    public const string NameEntry065 = "BARBRA";
    public const string NameEntry066 = "BARI";
    /// <summary>
    /// Entries 067 through 122 form one unbroken alphabetical run that shares the same first
    /// letter.
    /// </summary>
    public const string NameEntry067 = "CALVIN";
    public const string NameEntry068 = "CAMELIA";
    public const string NameEntry069 = "CAMELLIA";
    public const string NameEntry070 = "CAMERON";
    public const string NameEntry071 = "CAMI";
    public const string NameEntry072 = "CAMIE";
    public const string NameEntry073 = "CAMILA";
    public const string NameEntry074 = "CAMILLA";
    public const string NameEntry075 = "CAMILLE";
    public const string NameEntry076 = "CAMMIE";
    public const string NameEntry077 = "CAMMY";
    public const string NameEntry078 = "CANDACE";
    public const string NameEntry079 = "CANDANCE";
    public const string NameEntry080 = "CANDELARIA";
    public const string NameEntry081 = "CANDI";
    public const string NameEntry082 = "CANDICE";
    public const string NameEntry083 = "CANDIDA";
    public const string NameEntry084 = "CANDIE";
    public const string NameEntry085 = "CANDIS";
    public const string NameEntry086 = "CANDRA";
    public const string NameEntry087 = "CANDY";
    public const string NameEntry088 = "CANDYCE";
    public const string NameEntry089 = "CAPRICE";
    public const string NameEntry090 = "CARA";
    public const string NameEntry091 = "CAREN";
    public const string NameEntry092 = "CAREY";
    public const string NameEntry093 = "CARI";
    public const string NameEntry094 = "CARIDAD";
    public const string NameEntry095 = "CARIE";
    public const string NameEntry096 = "CARIN";
    public const string NameEntry097 = "CARINA";
    public const string NameEntry098 = "CARISA";
    public const string NameEntry099 = "CARISSA";
    public const string NameEntry100 = "CARITA";
    public const string NameEntry101 = "CARL";
    public const string NameEntry102 = "CARLA";
    public const string NameEntry103 = "CARLEE";
    public const string NameEntry104 = "CARLEEN";
    public const string NameEntry105 = "CARLENA";
    public const string NameEntry106 = "CARLENE";
    public const string NameEntry107 = "CARLETTA";
    public const string NameEntry108 = "CARLEY";
    public const string NameEntry109 = "CARLI";
    public const string NameEntry110 = "CARLIE";
    public const string NameEntry111 = "CARLINE";
    public const string NameEntry112 = "CARLITA";
    public const string NameEntry113 = "CARLO";
    public const string NameEntry114 = "CARLOS";
    public const string NameEntry115 = "CARLOTA";
    public const string NameEntry116 = "CARLOTTA";
    public const string NameEntry117 = "CARLTON";
    public const string NameEntry118 = "CARLY";
    public const string NameEntry119 = "CARLYN";
    public const string NameEntry120 = "CARMA";
    public const string NameEntry121 = "CARMAN";
    public const string NameEntry122 = "CARMEL";
    /// <summary>
    /// Entries 123 through 127 share one stem and end in the digits 4, 5, 1, 2 and 3, in that
    /// order. The trailing digit therefore does not match the constant's position.
    /// </summary>
    public const string NameEntry123 = "DENNY4";
    public const string NameEntry124 = "DENNY5";
    public const string NameEntry125 = "DENNY1";
    public const string NameEntry126 = "DENNY2";
    public const string NameEntry127 = "DENNY3";
    public const string NameEntry128 = "DAGMAR";
    public const string NameEntry129 = "DAGNY";
    public const string NameEntry130 = "DAHLIA";
    public const string NameEntry131 = "DAINA";
    public const string NameEntry132 = "DAINE";
    public const string NameEntry133 = "DAISEY";
    public const string NameEntry134 = "DAISY";
    public const string NameEntry135 = "DAKOTA";
    public const string NameEntry136 = "DALE";
    public const string NameEntry137 = "DALENE";
    public const string NameEntry138 = "DALIA";
    /// <summary>
    /// Some values here differ from their neighbours by only one or two letters. An edit to a
    /// single entry can easily collide with a nearby one.
    /// </summary>
    public const string NameEntry139 = "EARLE";
    public const string NameEntry140 = "FABIAN";
    public const string NameEntry141 = "FABIOLA";
    public const string NameEntry142 = "FAE";
    public const string NameEntry143 = "FAIRY";
    public const string NameEntry144 = "FAITH";
    public const string NameEntry145 = "FALLON";
    public const string NameEntry146 = "FANNIE";
    public const string NameEntry147 = "FANNY";
    public const string NameEntry148 = "FARAH";
    public const string NameEntry149 = "FARRAH";
    public const string NameEntry150 = "FATIMA";
    public const string NameEntry151 = "FATIMAH";
    public const string NameEntry152 = "FAUSTINA";
    public const string NameEntry153 = "FAUSTINO";
    public const string NameEntry154 = "FAUSTO";
    public const string NameEntry155 = "FAVIOLA";
    public const string NameEntry156 = "FAWN";
    public const string NameEntry157 = "FAY";
    public const string NameEntry158 = "FAYE";
    public const string NameEntry159 = "FE";
    public const string NameEntry160 = "FEDERICO";
    public const string NameEntry161 = "FELECIA";
    public const string NameEntry162 = "GABRIELLA";
    public const string NameEntry163 = "GABRIELLE";
    public const string NameEntry164 = "GAIL";
    public const string NameEntry165 = "GALA";
    public const string NameEntry166 = "GALE";
    public const string NameEntry167 = "GALEN";
    public const string NameEntry168 = "GALINA";
    public const string NameEntry169 = "HA";
    public const string NameEntry170 = "HAE";
    public const string NameEntry171 = "HAI";
    public const string NameEntry172 = "HAILEY";
    public const string NameEntry173 = "HAL";
    /// <summary>
    /// Entries numbered in the 140s and 150s follow on alphabetically from each other within their
    /// first letter.
    /// </summary>
    public const string NameEntry174 = "IDA";
    public const string NameEntry175 = "IDALIA";
    public const string NameEntry176 = "IDELL";
    public const string NameEntry177 = "IDELLA";
    public const string NameEntry178 = "IESHA";
    public const string NameEntry179 = "IGNACIA";
    public const string NameEntry180 = "IGNACIO";
    public const string NameEntry181 = "IKE";
    public const string NameEntry182 = "ILA";
    public const string NameEntry183 = "ILANA";
    public const string NameEntry184 = "ILDA";
    public const string NameEntry185 = "ILEANA";
    public const string NameEntry186 = "ILEEN";
    public const string NameEntry187 = "ILENE";
    public const string NameEntry188 = "JACELYN";
    public const string NameEntry189 = "JACINDA";
    public const string NameEntry190 = "LADY";
    public const string NameEntry191 = "LAEL";
    public const string NameEntry192 = "LAHOMA";
    public const string NameEntry193 = "LAI";
    public const string NameEntry194 = "LAILA";
    public const string NameEntry195 = "LAINE";
    public const string NameEntry196 = "LAJUANA";
    public const string NameEntry197 = "LAKEESHA";
    public const string NameEntry198 = "LAKEISHA";
    public const string NameEntry199 = "LULU";
    public const string NameEntry200 = "LAKENDRA";
    public const string NameEntry201 = "LAKENYA";
    public const string NameEntry202 = "LAKESHA";
    public const string NameEntry203 = "LAKESHIA";
    public const string NameEntry204 = "LAKIA";
    public const string NameEntry205 = "LAKIESHA";
    public const string NameEntry206 = "LAKISHA";
    public const string NameEntry207 = "LAKITA";
    public const string NameEntry208 = "LALA";
    public const string NameEntry209 = "LAMAR";
    public const string NameEntry210 = "LAMONICA";
    public const string NameEntry211 = "LAMONT";
    public const string NameEntry212 = "LAN";
    public const string NameEntry213 = "LANA";
    public const string NameEntry214 = "LANCE";
    public const string NameEntry215 = "LANDON";
    public const string NameEntry216 = "LANE";
    public const string NameEntry217 = "LANELL";
    public const string NameEntry218 = "LANELLE";
    public const string NameEntry219 = "LANETTE";
    public const string NameEntry220 = "LANG";
    public const string NameEntry221 = "LANI";
    public const string NameEntry222 = "LANIE";
    public const string NameEntry223 = "MACKENZIE";
    public const string NameEntry224 = "MACY";
    public const string NameEntry225 = "MADALENE";
    public const string NameEntry226 = "MADALINE";
    public const string NameEntry227 = "MADALYN";
    public const string NameEntry228 = "MADDIE";
    public const string NameEntry229 = "MADELAINE";
    public const string NameEntry230 = "MADELEINE";
    public const string NameEntry231 = "MADELENE";
    public const string NameEntry232 = "MADELINE";
    public const string NameEntry233 = "MADELYN";
    public const string NameEntry234 = "MADGE";
    public const string NameEntry235 = "MADIE";
    public const string NameEntry236 = "MADISON";
    public const string NameEntry237 = "MADLYN";
    public const string NameEntry238 = "MADONNA";
    public const string NameEntry239 = "MAE";
    public const string NameEntry240 = "MAEGAN";
    public const string NameEntry241 = "MAFALDA";
    public const string NameEntry242 = "MAGALI";
    public const string NameEntry243 = "MAGALY";
    public const string NameEntry244 = "MAGAN";
    public const string NameEntry245 = "MAGARET";
    public const string NameEntry246 = "MAGDA";
    public const string NameEntry247 = "MAGDALEN";
    public const string NameEntry248 = "MAGDALENA";
    public const string NameEntry249 = "MAGDALENE";
    public const string NameEntry250 = "MAGEN";
    public const string NameEntry251 = "MAGGIE";
    public const string NameEntry252 = "MAGNOLIA";
    public const string NameEntry253 = "MARTYMAEY";
    public const string NameEntry254 = "MAHALIA";
    public const string NameEntry255 = "MAI";
    public const string NameEntry256 = "MAIA";
    public const string NameEntry257 = "MAIDA";
    public const string NameEntry258 = "MAILE";
    public const string NameEntry259 = "MAIRA";
    public const string NameEntry260 = "NADIA";
    public const string NameEntry261 = "OBDULIA";
    public const string NameEntry262 = "PABLO";
    public const string NameEntry263 = "PAGE";
    public const string NameEntry264 = "PAIGE";
    public const string NameEntry265 = "PALMA";
    public const string NameEntry266 = "PALMER";
    public const string NameEntry267 = "PALMIRA";
    public const string NameEntry268 = "PAM";
    public const string NameEntry269 = "PAMALA";
    public const string NameEntry270 = "PAMELA";
    public const string NameEntry271 = "PAMELIA";
    public const string NameEntry272 = "PAMELLA";
    public const string NameEntry273 = "PAMILA";
    public const string NameEntry274 = "PAMULA";
    public const string NameEntry275 = "PANDORA";
    public const string NameEntry276 = "PANSY";
    public const string NameEntry277 = "PAOLA";
    public const string NameEntry278 = "PARIS";
    public const string NameEntry279 = "PARKER";
    public const string NameEntry280 = "PARTHENIA";
    public const string NameEntry281 = "PARTICIA";
    public const string NameEntry282 = "PASQUALE";
    public const string NameEntry283 = "PASTY";
    public const string NameEntry284 = "PAT";
    public const string NameEntry285 = "PATIENCE";
    public const string NameEntry286 = "PATRIA";
    public const string NameEntry287 = "PATRICA";
    public const string NameEntry288 = "PATRICE";
    public const string NameEntry289 = "PATRICIA";
    public const string NameEntry290 = "PATRICK";
    public const string NameEntry291 = "PATRINA";
    public const string NameEntry292 = "PATSY";
    public const string NameEntry293 = "PATTI";
    public const string NameEntry294 = "PATTIE";
    public const string NameEntry295 = "PATTY";
    public const string NameEntry296 = "PAUL";
    public const string NameEntry297 = "QUEEN";
    public const string NameEntry298 = "QUEENIE";
    public const string NameEntry299 = "RACHAL";
    public const string NameEntry300 = "RACHEAL";
    public const string NameEntry301 = "RACHEL";
    public const string NameEntry302 = "RACHELE";
    public const string NameEntry303 = "RACHELL";
    public const string NameEntry304 = "RACHELLE";
    public const string NameEntry305 = "RACQUEL";
    public const string NameEntry306 = "RAE";
    public const string NameEntry307 = "RAEANN";
    public const string NameEntry308 = "RAELENE";
    public const string NameEntry309 = "RAFAEL";
    public const string NameEntry310 = "RAFAELA";
    public const string NameEntry311 = "RAGUEL";
    public const string NameEntry312 = "SADYE";
    public const string NameEntry313 = "SAGE";
    public const string NameEntry314 = "MINMAEK";
    public const string NameEntry315 = "NEATO";
    /// <summary>
    /// Entries 316 and 317 contain digits, and 317 adds one leading letter to the same stem that
    /// 316 uses.
    /// </summary>
    public const string NameEntry316 = "SEBASTIAN2";
    public const string NameEntry317 = "TSEBASTIAN3";
    public const string NameEntry318 = "SAL";
    public const string NameEntry319 = "SALENA";
    public const string NameEntry320 = "SALINA";
    public const string NameEntry321 = "SALLEY";
    public const string NameEntry322 = "SALLIE";
    public const string NameEntry323 = "SALLY";
    public const string NameEntry324 = "SALOME";
    public const string NameEntry325 = "SALVADOR";
    public const string NameEntry326 = "SALVATORE";
    public const string NameEntry327 = "SAM";
    public const string NameEntry328 = "SAMANTHA";
    public const string NameEntry329 = "SAMARA";
    public const string NameEntry330 = "SAMATHA";
    public const string NameEntry331 = "SAMELLA";
    public const string NameEntry332 = "SAMIRA";
    public const string NameEntry333 = "SAMMIE";
    public const string NameEntry334 = "SAMMY";
    public const string NameEntry335 = "SAMUAL";
    public const string NameEntry336 = "SAMUEL";
    public const string NameEntry337 = "SANA";
    public const string NameEntry338 = "SANDA";
    public const string NameEntry339 = "SANDEE";
    public const string NameEntry340 = "SANDI";
    public const string NameEntry341 = "SANDIE";
    public const string NameEntry342 = "SANDRA";
    public const string NameEntry343 = "SANDY";
    public const string NameEntry344 = "SANFORD";
    public const string NameEntry345 = "SANG";
    public const string NameEntry346 = "SANJUANA";
    public const string NameEntry347 = "SANJUANITA";
    public const string NameEntry348 = "SANORA";
    public const string NameEntry349 = "SANTA";
    public const string NameEntry350 = "SANTANA";
    public const string NameEntry351 = "SANTIAGO";
    public const string NameEntry352 = "SANTINA";
    public const string NameEntry353 = "SANTO";
    public const string NameEntry354 = "SANTOS";
    public const string NameEntry355 = "SARA";
    public const string NameEntry356 = "SARAH";
    public const string NameEntry357 = "SARAI";
    public const string NameEntry358 = "CRASHNOW";
    public const string NameEntry359 = "SARAN";
    public const string NameEntry360 = "SARI";
    /// <summary>
    /// Several entries in this stretch break the alphabetical run around them.
    /// </summary>
    public const string NameEntry361 = "SNEEZE";
    public const string NameEntry362 = "SNEEZED";
    public const string NameEntry363 = "SARINA";
    public const string NameEntry364 = "SARITA";
    public const string NameEntry365 = "SASHA";
    public const string NameEntry366 = "SATURNINA";
    public const string NameEntry367 = "SADIE";
    public const string NameEntry368 = "SAU";
    public const string NameEntry369 = "SAUL";
    public const string NameEntry370 = "SAUNDRA";
    public const string NameEntry371 = "SAVANNA";
    public const string NameEntry372 = "SAVANNAH";
    public const string NameEntry373 = "SCARLET";
    public const string NameEntry374 = "SCARLETT";
    public const string NameEntry375 = "SCOT";
    public const string NameEntry376 = "SCOTT";
    public const string NameEntry377 = "SCOTTIE";
    public const string NameEntry378 = "SCOTTY";
    public const string NameEntry379 = "SEAN";
    public const string NameEntry380 = "SEASON";
    public const string NameEntry381 = "SEBASTIAN";
    public const string NameEntry382 = "SEBRINA";
    public const string NameEntry383 = "SEE";
    public const string NameEntry384 = "SEEMA";
    public const string NameEntry385 = "SELENA";
    public const string NameEntry386 = "SELENE";
    public const string NameEntry387 = "SELINA";
    public const string NameEntry388 = "SELMA";
    public const string NameEntry389 = "SENA";
    public const string NameEntry390 = "TA";
    /// <summary>
    /// The entries that open with the letter T sit together in a short alphabetical run.
    /// </summary>
    public const string NameEntry391 = "TABATHA";
    public const string NameEntry392 = "TABETHA";
    public const string NameEntry393 = "TABITHA";
    public const string NameEntry394 = "TAD";
    public const string NameEntry395 = "TAI";
    public const string NameEntry396 = "TAINA";
    public const string NameEntry397 = "TAISHA";
    public const string NameEntry398 = "TAJUANA";
    public const string NameEntry399 = "TAKAKO";
    public const string NameEntry400 = "TAKISHA";
    public const string NameEntry401 = "TALIA";
    public const string NameEntry402 = "TALISHA";
    public const string NameEntry403 = "TALITHA";
    public const string NameEntry404 = "ULA";
    public const string NameEntry405 = "VADA";
    public const string NameEntry406 = "VAL";
    public const string NameEntry407 = "WAI";
    public const string NameEntry408 = "WALDO";
    public const string NameEntry409 = "WALKER";
    public const string NameEntry410 = "WALLACE";
    public const string NameEntry411 = "WALLY";
    public const string NameEntry412 = "WALTER";
    public const string NameEntry413 = "WALTON";
    public const string NameEntry414 = "WALTRAUD";
    public const string NameEntry415 = "WAN";
    public const string NameEntry416 = "WANDA";
    public const string NameEntry417 = "WANETA";
    public const string NameEntry418 = "WANETTA";
    public const string NameEntry419 = "WANITA";
    public const string NameEntry420 = "WARD";
    public const string NameEntry421 = "WARNER";
    /// <summary>
    /// The last alphabetical run covers entries 422 through 429.
    /// </summary>
    public const string NameEntry422 = "ZACHARIAH";
    public const string NameEntry423 = "ZACHARY";
    public const string NameEntry424 = "ZACHERY";
    public const string NameEntry425 = "ZACK";
    public const string NameEntry426 = "ZACKARY";
    public const string NameEntry427 = "ZADA";
    public const string NameEntry428 = "ZAIDA";
    public const string NameEntry429 = "ZANA";
    /// <summary>
    /// The final five entries, 430 through 434, are out of order with everything before them, so
    /// new values appear to be appended at the end rather than inserted in place.
    /// </summary>
    public const string NameEntry430 = "DALILA";
    public const string NameEntry431 = "MAIRE";
    public const string NameEntry432 = "SENAIDA";
    public const string NameEntry433 = "ABEABE";
    /// <summary>
    /// This is the last name entry, which brings the count to 434.
    /// </summary>
    public const string NameEntry434 = "STU";
  }
}
