-- Seed data that every job of the program can run on.
INSERT INTO tblriskmanagement (parameter, riskdescription, groupid, valuegroup, defaultvalue) VALUES
-- 0 Parameters
('ACCOUNT', 'Account', 0, -1, 0),
('SYMBOL', 'Symbol', 0, -1, 0),
-- 1 Sources (ValueGroup 4: the source takes a value from group 4)
('MPNL', 'MP&L', 1, -1, 0),
('OPENPOSITIONS', 'Open Positions', 1, -1, 0),
('SHARES-POS', 'Shares per Position', 1, -1, 0),
('SHARESTRADED', 'Shares Traded', 1, -1, 0),
('DVALUE-POS', 'Dollar Value per Position', 1, -1, 0),
('MPNL-POS', 'MP&L per Position', 1, -1, 0),
('VALUE-POS', 'Max Position Value', 1, -1, 0),
('MPNLLOST', 'MP&L Lost', 1, 4, 0),
('MPNLLOST-POS', 'MP&L Lost per Position', 1, 4, 0),
-- 2 SourceParams (symbol types)
('E', 'Equities', 2, -1, 0),
('F', 'Futures', 2, -1, 0),
('O', 'Options', 2, -1, 0),
-- 3 Actions (ValueGroup -1: free text)
('TradingLevel', 'Trading Level', 3, 5, 0),
('SymbolTradingLevel', 'Symbol Trading Level', 3, 5, 0),
('Alert', 'Alert', 3, -1, 0),
-- 4 Source values: the first letter names the value, the rest is typed (W30)
('W', 'Window in Minutes', 4, -1, 30),
-- 5 Trading levels
('1', 'No Trading', 5, -1, 0),
('7', 'Closing Orders Only', 5, -1, 0),
('15', 'All Trading Allowed', 5, -1, 1),
-- 9 Operators
('<', 'Less Than', 9, -1, 0),
('<=', 'Less or Equals', 9, -1, 0),
('>', 'Greater Than', 9, -1, 0),
('>=', 'Greater or Equals', 9, -1, 0),
('=', 'Equals', 9, -1, 0),
('!=', 'Not Equals', 9, -1, 0),
('><', 'Between', 9, -1, 0),
('<>', 'Outside', 9, -1, 0),
-- 20 Trading level conditions: TradingPermission takes one level, SymbolTradingPermission
-- a level per typed symbol (group 21's blank row)
('TradingPermission', 'Global Trading', 20, 5, 1),
('SymbolTradingPermission', 'Symbol Trading', 20, 21, 0),
(' ', 'Symbol', 21, 5, 0),
-- 30 Trading permission conditions
('MasterTradingPermission', 'Global Trading', 30, 31, 1),
('MasterSymbolTradingPermission', 'Symbol Trading', 30, 32, 0),
('MasterUnderlyerTradingPermission', 'Underlyer Trading', 30, 32, 0),
('MaximumOrderValue', 'Maximum Order Value', 30, 33, 0),
('MaximumPositionValue', 'Maximum Position Value', 30, 33, 0),
('MaximumPositionSize', 'Equity Maximum Position Size', 30, 33, 0),
('SymbolTypeTradingPermission', 'Symbol Type Trading', 30, 34, 0),
-- 31 Trading permission restrictions
('0', 'All Trading Allowed', 31, -1, 1),
('1', 'Closing Orders Only', 31, -1, 0),
('2', 'No New Positions', 31, -1, 0),
-- 32 a typed symbol with a restriction of group 31
(' ', 'Symbol', 32, 31, 0),
-- 33 a typed value with the one restriction of group 35
(' ', 'Value', 33, 35, 0),
('0', 'Blank Value Group', 35, -1, 1),
-- 34 fixed values, each with a restriction of group 31
('EQ', 'Equities', 34, 31, 0),
('FUT', 'Futures', 34, 31, 0),
('OPT', 'Options', 34, 31, 0);

INSERT INTO tbladmin VALUES ('ADMIN', 'admin'), ('ADMIN2', 'admin2');

INSERT INTO tbloffice VALUES ('NYC', 1, 'FIRMA'), ('CHI', 2, 'FIRMB');

INSERT INTO tbluser VALUES
('TRADER1', 'NYC'), ('TRADER2', 'NYC'), ('TRADER3', 'NYC'),
('TRADER4', 'CHI'), ('TRADER5', 'CHI');

INSERT INTO tblofficeprivilege VALUES ('ADMIN', 'NYC'), ('ADMIN', 'CHI'), ('ADMIN2', 'CHI');

INSERT INTO tblcommondata VALUES ('ConfigServers', '127.0.0.1');

INSERT INTO tblconfig VALUES
-- TRADER1: rules (Risk|1 outside, Risk|2 between, Risk|3 names no known source and is
-- not shown), trading levels, trading permissions, overnight reset
('TRADER1', 'Risk|0', 'CMP-MPNL.E,F,O<=-500:TradingLevel:1'),
('TRADER1', 'Risk|1', 'CMP-SHARES-POS.E<>-99,99:SymbolTradingLevel:1'),
('TRADER1', 'Risk|2', 'CMP-SHARES-POS.E><-98,98:SymbolTradingLevel:15'),
('TRADER1', 'Risk|3', 'CMP-NOSUCHSOURCE>5:TradingLevel:1'),
('TRADER1', 'TradingPermission', '15'),
('TRADER1', 'SymbolTradingPermission', 'IBM:1*MSFT:7'),
('TRADER1', 'MasterTradingPermission', '0'),
('TRADER1', 'MasterSymbolTradingPermission', 'IBM:0*AAPL:2'),
('TRADER1', 'MaximumOrderValue', '50000:0'),
('TRADER1', 'OvernightReset', '1'),
-- TRADER2: one rule, a damaged trading permission
('TRADER2', 'Risk|0', 'CMP-SHARESTRADED.E>10000:TradingLevel:1'),
('TRADER2', 'TradingPermission', '7'),
('TRADER2', 'MasterSymbolTradingPermission', 'IBM:0*MSFT:X'),
-- TRADER3 has nothing
('TRADER4', 'Risk|0', 'CMP.ACCOUNT-OPENPOSITIONS.E,F,O>=50:Alert:Too_many_positions'),
('TRADER4', 'Risk|1', 'CMP-MPNLLOST.W30>=1000:TradingLevel:7'),
('TRADER4', 'MasterTradingPermission', '1'),
('TRADER4', 'SymbolTradingPermission', 'IBM:1'),
('TRADER4', 'MasterSymbolTradingPermission', 'AAPL:0'),
('TRADER5', 'Risk|0', 'CMP-MPNL.E<-2000:TradingLevel:1'),
-- the offices' own settings
('NYC', 'Risk|0', 'CMP-MPNL.E,F,O<=-1000:TradingLevel:1'),
('NYC', 'TradingPermission', '15'),
('CHI', 'MasterTradingPermission', '0');

INSERT INTO tblpositions VALUES
('TRADER1', 'IBM', 100, 140.25), ('TRADER1', 'MSFT', -50, 410.5), ('TRADER4', 'AAPL', 200, 190.125);

INSERT INTO tblprincipal VALUES
('TRADER1', 'PRINCIPAL1', 'principal1@example.com'), ('TRADER4', 'PRINCIPAL4', NULL);

INSERT INTO tblalerts VALUES
('TRADER1', localtimestamp(3) - interval '20 minutes', 'MP&L <= -500 -> TradingLevel:1'),
('TRADER2', localtimestamp(3) - interval '10 minutes', 'Shares Traded > 10000 -> TradingLevel:1'),
('TRADER4', localtimestamp(3) - interval '5 minutes', 'Open Positions >= 50 -> Alert:Too_many_positions');
